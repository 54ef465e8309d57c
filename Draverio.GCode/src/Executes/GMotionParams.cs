/*
 * Holds the optional words of one G-code line, each null until given. IsEmpty and the Has
 * properties report which words are present, and Clear resets all of them to null. Normalize
 * rewrites the words in place in three steps: polar to Cartesian, inch scaling, then relative
 * offset. The order matters, because each step works on what the one before it produced.
 */
using Draverio.Common.MotionControls.GCode;
using System;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The axis and parameter words of one line; a word not given stays null.
    /// </summary>
    public class GMotionParams : IGMotionParams
    {
        public double? X { get; set; }
        public double? Y { get; set; }
        public double? Z { get; set; }
        public double? Len { get; set; }
        public double? Angle { get; set; }
        public double? A { get; set; }
        public double? B { get; set; }
        public double? C { get; set; }
        public double? U { get; set; }
        public double? V { get; set; }
        public double? W { get; set; }
        public double? I { get; set; }
        public double? J { get; set; }
        public double? K { get; set; }
        public double? P { get; set; }
        public double? Q { get; set; }
        public double? R { get; set; }
        public double? E { get; set; }

        public bool IsEmpty
        {
            get
            {
                // True only when none of the eighteen words is given.
                return !this.HasXYZ && !this.HasOffsets && !this.HasR && !this.Len.HasValue && !this.Angle.HasValue
                    && !this.A.HasValue && !this.B.HasValue && !this.C.HasValue && !this.U.HasValue && !this.V.HasValue
                    && !this.W.HasValue && !this.P.HasValue && !this.Q.HasValue && !this.E.HasValue;
            }
        }
        public bool HasXYZ { get { return this.X.HasValue || this.Y.HasValue || this.Z.HasValue; } }
        public bool HasOffsets { get { return this.I.HasValue || this.J.HasValue || this.K.HasValue; } }
        public bool HasR { get { return this.R.HasValue; } }
        /// <summary>
        /// False when P is null. P = 3.0 gives true; P = 2.5 gives false, since Math.Floor(2.5) is
        /// 2.
        /// </summary>
        public bool PIsInteger { get { return this.P.HasValue && this.P.Value == Math.Floor(this.P.Value); } }

        public void Clear()
        {
            this.X = this.Y = this.Z = this.Len = this.Angle = this.A = this.B = this.C = null;
            this.U = this.V = this.W = this.I = this.J = this.K = this.P = this.Q = this.R = this.E = null;
        }

        /// <summary>
        /// Brings the words to absolute millimetres: a polar length and angle (degrees) give X and
        /// Y, inch values are scaled by 25.4, and in relative mode the axes are added to the
        /// current position.
        /// </summary>
        public void Normalize(IGExecutor exe)
        {
            // A missing Len or Angle counts as 0, so an Angle alone yields X = Y = 0. Len 10 with
            // Angle 90 gives X of about 6e-16 and Y = 10. Any X or Y already given is overwritten.
            if (this.Len.HasValue || this.Angle.HasValue)
            {
                double a = this.Angle.GetValueOrDefault() * Math.PI / 180.0;
                this.X = this.Len.GetValueOrDefault() * Math.Cos(a);
                this.Y = this.Len.GetValueOrDefault() * Math.Sin(a);
            }
            // Nullable arithmetic leaves words that were not given as null. A, B, C, U, V and W
            // are not scaled.
            if (exe.CoodiUnit == Enum_CoordinateUnit.Imperial)
            {
                this.X *= Constant.Inch_MM;
                this.Y *= Constant.Inch_MM;
                this.Z *= Constant.Inch_MM;
                this.I *= Constant.Inch_MM;
                this.J *= Constant.Inch_MM;
                this.K *= Constant.Inch_MM;
                this.R *= Constant.Inch_MM;
            }
            // This runs after scaling, so the offset is added to millimetre values. A null axis
            // stays null, so GPosition.Load keeps that axis unchanged. I, J, K and R are never
            // offset.
            if (exe.LocateMode == Enum_AbsOrRel.Relative)
            {
                IGPosition cur = exe.CurrentPosition;
                this.X += cur.X;
                this.Y += cur.Y;
                this.Z += cur.Z;
                this.A += cur.A;
                this.B += cur.B;
                this.C += cur.C;
            }
        }
    }
}
