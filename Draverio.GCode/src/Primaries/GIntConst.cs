/*
 * Holds an integer constant as its source text and compares constants by parsed value.
 */
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    public class GIntConst : GObject, IGIntConst
    {
        private string text;
        public string Text { get { return this.text; } set { this.text = value; } }

        public override string ToString()
        {
            return string.Format("{0}I", this.text);
        }
        /// <summary>
        /// Returns 0 when the text does not parse as an int, e.g. on overflow.
        /// </summary>
        public int GetInt()
        {
            int n = 0;
            int.TryParse(this.text, out n);
            return n;
        }
        /// <summary>
        /// Equal by value, so "007" equals "7".
        /// </summary>
        public override bool Equals(IGObject other)
        {
            if (!(other is GIntConst)) return false;
            GIntConst icon = (GIntConst)other;
            return this.GetInt() == icon.GetInt();
        }
    }
}
