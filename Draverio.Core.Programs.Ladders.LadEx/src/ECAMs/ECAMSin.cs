/*
 * Holds five fixed coefficients of a sine-based cam curve. Velocity is f·sin(w(x−u))+a, position
 * is its integral −f/w·cos(w(x−u))+a·x+b, and acceleration is its derivative.
 */
using System;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    public partial class ECAMSin
    {
        public ECAMSin(double _f, double _w, double _u, double _a, double _b)
        {
            f = _f;
            w = _w;
            u = _u;
            a = _a;
            b = _b;
        }
    }

    public partial class ECAMSin
    {
        private double f;
        private double w;
        private double u;
        private double a;
        private double b;
    }

    public partial class ECAMSin
    {
        public double F { get { return f; } }
        public double W { get { return w; } }
        public double U { get { return u; } }
        public double A { get { return a; } }
        public double B { get { return b; } }

        /// <summary>
        /// With w of 0 the division gives an infinite or NaN double instead of throwing.
        /// </summary>
        public double GetMove(double x) { return -f / w * Math.Cos(w * (x - u)) + a * x + b; }
        public double GetVelocity(double x) { return f * Math.Sin(w * (x - u)) + a; }
        public double GetAccelerate(double x) { return f * w * Math.Cos(w * (x - u)); }
    }
}
