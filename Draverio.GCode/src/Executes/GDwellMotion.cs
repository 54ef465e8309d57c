/*
 * Represents a pause at one position. The constructor passes the same point to the base motion as
 * both start and end, so the position stays fixed over the whole time span.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Linq;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// DwellMotionを行うGExecutionのメソッドを示します。
    /// </summary>
    public class GDwellMotion : GMotion, IGDwellMotion
    {
        /// <summary>
        /// GDwellMotionのインスタンスを初期化します。
        /// </summary>
        /// <param name="_gcodeobject"></param>
        /// <param name="_time0"></param>
        /// <param name="_time1"></param>
        /// <param name="_p1"></param>
        public GDwellMotion(IGObject _gcodeobject, double _time0, double _time1, GPosition _p1) : base(_gcodeobject, _time0, _time1, _p1, _p1)
        {

        }

        /// <summary>
        /// このインスタンスがもつ全ての位置を、3Dで、全て含む最低限の矩形を返します。
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Media.Media3D.Rect3D GetBoundary()
        {
            // Because P0 and P1 are the same point, each min/max pair coincides and the returned
            // box has zero width, height and depth at that position.
            var _x0 = Math.Min(this.P0.X, this.P1.X);
            var _x1 = Math.Max(this.P0.X, this.P1.X);
            var _y0 = Math.Min(this.P0.Y, this.P1.Y);
            var _y1 = Math.Max(this.P0.Y, this.P1.Y);
            var _z0 = Math.Min(this.P0.Z, this.P1.Z);
            var _z1 = Math.Max(this.P0.Z, this.P1.Z);

            return new System.Windows.Media.Media3D.Rect3D(_x0, _y0, _z0, _x1 - _x0, _y1 - _y0, _z1 - _z0);
        }
    }
}
