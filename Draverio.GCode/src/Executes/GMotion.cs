using Draverio.Common.MotionControls.GCode;
using System;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// One timed move of the executed program, from P0 at Time0 to P1 at Time1, made by the
    /// statement gcodeobject. The positions are copied, so later moves leave them as they are.
    /// </summary>
    public abstract class GMotion : IGMotion
    {
        private IGObject gcodeobject;
        private double time0;
        private double time1;
        private GPosition p0;
        private GPosition p1;

        protected GMotion(IGObject _gcodeobject, double _time0, double _time1, GPosition _p0, GPosition _p1)
        {
            this.gcodeobject = _gcodeobject;
            this.time0 = _time0;
            this.time1 = _time1;
            this.p0 = _p0.Clone();
            this.p1 = _p1.Clone();
        }

        /// <summary>
        /// The statement's line, counted from 0.
        /// </summary>
        public int GCodeTextRow { get { return this.gcodeobject?.Line ?? -1; } }
        public double Time0 { get { return this.time0; } }
        public double Time1 { get { return this.time1; } }
        public GPosition P0 { get { return this.p0; } }
        public GPosition P1 { get { return this.p1; } }
        IGPosition IGMotion.P0 { get { return this.p0; } }
        IGPosition IGMotion.P1 { get { return this.p1; } }

        public virtual Rect3D GetBoundary()
        {
            double x0 = Math.Min(this.p0.X, this.p1.X), y0 = Math.Min(this.p0.Y, this.p1.Y), z0 = Math.Min(this.p0.Z, this.p1.Z);
            return new Rect3D(x0, y0, z0, Math.Max(this.p0.X, this.p1.X) - x0, Math.Max(this.p0.Y, this.p1.Y) - y0, Math.Max(this.p0.Z, this.p1.Z) - z0);
        }

        /// <summary>
        /// Straight interpolation of all six axes; with no duration, P1.
        /// </summary>
        public virtual IGPosition GetPoint(double time)
        {
            if (this.time1 == this.time0) return this.p1;
            double f = (time - this.time0) / (this.time1 - this.time0);
            return new GPosition
            {
                X = this.p0.X + (this.p1.X - this.p0.X) * f,
                Y = this.p0.Y + (this.p1.Y - this.p0.Y) * f,
                Z = this.p0.Z + (this.p1.Z - this.p0.Z) * f,
                A = this.p0.A + (this.p1.A - this.p0.A) * f,
                B = this.p0.B + (this.p1.B - this.p0.B) * f,
                C = this.p0.C + (this.p1.C - this.p0.C) * f,
            };
        }

        public virtual void Dispose()
        {
            this.gcodeobject = null;
        }
    }
}
