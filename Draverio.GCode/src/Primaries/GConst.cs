/*
 * Holds a numeric constant as its source text and compares constants by their parsed double
 * values.
 */
using System.Globalization;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    public class GConst : GObject, IGConst
    {
        private string text;
        public string Text { get { return this.text; } set { this.text = value; } }

        public override string ToString()
        {
            return this.text;
        }
        /// <summary>
        /// Returns 0 when the text does not parse; parsing uses the invariant culture.
        /// </summary>
        public double GetDouble()
        {
            double r = 0D;
            double.TryParse(this.text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out r);
            return r;
        }

        /// <summary>
        /// Equal when both texts parse to the same double, so "1.0" equals "1". Text that does not
        /// parse counts as 0, so it equals "0".
        /// </summary>
        public override bool Equals(IGObject other)
        {
            if (!(other is GConst)) return false;
            GConst con = (GConst)other;
            return this.GetDouble() == con.GetDouble();
        }
    }
}
