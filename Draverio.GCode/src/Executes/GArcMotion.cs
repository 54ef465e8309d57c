/*
 * Represents one arc move within a timed motion sequence. The base motion holds the start and end
 * positions and times, and this type adds the sweep angle, the arc center and the axis vector
 * given at construction. GetPoint maps a time to a position by rotating the start offset about the
 * center and blending the A, B and C values linearly. GetBoundary returns a cube around the center
 * that is large enough for either endpoint's distance from it.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Linq;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// ArcMotionを行うGExecutionのメソッドを示します。
    /// </summary>
    public class GArcMotion : GMotion, IGArcMotion
    {
        private double angle;
        private System.Windows.Media.Media3D.Point3D center;
        private System.Windows.Media.Media3D.Vector3D normal;

        /// <summary>
        /// GArcMotionのインスタンスを初期化します。
        /// </summary>
        /// <param name="_gcodeobject"></param>
        /// <param name="_time0"></param>
        /// <param name="_time1"></param>
        /// <param name="_p0"></param>
        /// <param name="_p1"></param>
        /// <param name="_angle"></param>
        /// <param name="_center"></param>
        /// <param name="_normal"></param>
        public GArcMotion(IGObject _gcodeobject, double _time0, double _time1, GPosition _p0, GPosition _p1, double _angle, System.Windows.Media.Media3D.Point3D _center, System.Windows.Media.Media3D.Vector3D _normal) : base(_gcodeobject, _time0, _time1, _p0, _p1)
        {
            angle = _angle;
            center = _center;
            normal = _normal;
        }

        /// <summary>
        /// 円弧の中心角を返します。
        /// </summary>
        public double Angle
        {
            get
            {
                return this.angle;
            }
        }

        /// <summary>
        /// ArcMotionする中心の座標を返します。
        /// </summary>
        public System.Windows.Media.Media3D.Point3D Center
        {
            get
            {
                return this.center;
            }
        }

        /// <summary>
        /// GArcMotionの軸を表す法線ベクトルを返します。
        /// </summary>
        public System.Windows.Media.Media3D.Vector3D Normal
        {
            get
            {
                return this.normal;
            }
        }

        /// <summary>
        /// このインスタンスがもつ全ての位置を、3Dで、全て含む最低限の矩形を返します。
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Media.Media3D.Rect3D GetBoundary()
        {
            // The box is a cube centered on the arc center whose half side is the larger of the
            // start and end radii, so it covers every point within that distance of the center.
            // For example, radii 3 and 5 give a side of 10, spanning center minus 5 to center plus
            // 5 on every axis.
            var v0 = new System.Windows.Media.Media3D.Point3D(this.P0.X, this.P0.Y, this.P0.Z) - this.Center;
            var v1 = new System.Windows.Media.Media3D.Point3D(this.P1.X, this.P1.Y, this.P1.Z) - this.Center;
            var v = 2.0 * Math.Max(v0.Length, v1.Length);
            return new System.Windows.Media.Media3D.Rect3D(this.center.X - v / 2.0, this.center.Y - v / 2.0, this.center.Z - v / 2.0, v, v, v);
        }

        /// <summary>
        /// 指定した<paramref name="time"/>時間の位置を返します。戻り値は位置・姿勢を持ちます。
        /// </summary>
        /// <param name="time">位置を取得したい時間。</param>
        /// <returns></returns>
        public override IGPosition GetPoint(double time)
        {
            // A zero-length time span would divide by zero when computing f, so the end position
            // is returned directly.
            if (this.Time1 == this.Time0)
            {
                return this.P1;
            }
            // v0 is the start offset from the center, and v1 is Normal crossed with v0, which is
            // at right angles to both. The point at angle a is center + v0·cos a + v1·sin a. This
            // traces a circle of radius |v0| when Normal is a unit vector perpendicular to v0.
            var v0 = new System.Windows.Media.Media3D.Vector3D(this.P0.X - this.Center.X, this.P0.Y - this.Center.Y, this.P0.Z - this.Center.Z);
            var v1 = System.Windows.Media.Media3D.Vector3D.CrossProduct(this.Normal, v0);
            // f is the elapsed fraction of the span and is not clamped, so times outside
            // Time0..Time1 continue past the ends. Angle is in degrees: Angle 90 with f 0.5 gives
            // a = 45, and both weights are about 0.707.
            var f = (time - this.Time0) / (this.Time1 - this.Time0);
            var a = this.Angle * f;
            var v = (float)Math.Sin(a * Math.PI / 180.0);
            var w = (float)Math.Cos(a * Math.PI / 180.0);
            var p = this.Center + v0 * w + v1 * v;
            // The rotary values A, B and C are blended linearly with the same fraction rather than
            // following the arc.
            var A = this.P0.A + (this.P1.A - this.P0.A) * f;
            var B = this.P0.B + (this.P1.B - this.P0.B) * f;
            var C = this.P0.C + (this.P1.C - this.P0.C) * f;
            return new GPosition()
            {
                X = p.X,
                Y = p.Y,
                Z = p.Z,
                A = A,
                B = B,
                C = C
            };
        }
    }
}
