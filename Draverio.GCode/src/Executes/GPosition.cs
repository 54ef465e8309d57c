using Draverio.Common.MotionControls.GCode;
using System;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// A machine position: X, Y, Z and the rotary axes A, B, C. Two positions are equal when all
    /// six values are.
    /// </summary>
    public class GPosition : IGPosition
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }

        public GPosition Clone()
        {
            return new GPosition { X = this.X, Y = this.Y, Z = this.Z, A = this.A, B = this.B, C = this.C };
        }

        public void Load(IGPosition that)
        {
            this.X = that.X;
            this.Y = that.Y;
            this.Z = that.Z;
            this.A = that.A;
            this.B = that.B;
            this.C = that.C;
        }

        /// <summary>
        /// Takes the axes the parameters give and keeps the others.
        /// </summary>
        public void Load(IGMotionParams mp)
        {
            this.X = mp.X ?? this.X;
            this.Y = mp.Y ?? this.Y;
            this.Z = mp.Z ?? this.Z;
            this.A = mp.A ?? this.A;
            this.B = mp.B ?? this.B;
            this.C = mp.C ?? this.C;
        }

        /// <summary>
        /// The straight distance in X, Y and Z.
        /// </summary>
        public double DistanceFrom(IGPosition that)
        {
            double dx = this.X - that.X, dy = this.Y - that.Y, dz = this.Z - that.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public Point3D ToPoint3D()
        {
            return new Point3D(this.X, this.Y, this.Z);
        }

        public override bool Equals(object obj)
        {
            GPosition p = obj as GPosition;
            return p != null && p.X == this.X && p.Y == this.Y && p.Z == this.Z && p.A == this.A && p.B == this.B && p.C == this.C;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.X, this.Y, this.Z, this.A, this.B, this.C);
        }

        public static bool operator ==(GPosition p0, GPosition p1)
        {
            if (ReferenceEquals(p0, null)) return ReferenceEquals(p1, null);
            return p0.Equals(p1);
        }

        public static bool operator !=(GPosition p0, GPosition p1)
        {
            return !(p0 == p1);
        }
    }
}
