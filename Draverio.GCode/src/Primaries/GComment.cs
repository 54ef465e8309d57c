/*
 * Holds the text of one comment in the parsed program; ToString prefixes it with "Comment:".
 */
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    public class GComment : GObject, IGComment
    {
        private string text;
        public string Text { get { return this.text; } set { this.text = value; } }

        public override string ToString()
        {
            return string.Format("Comment:{0}", this.text);
        }
    }
}
