/*
 * A separator node whose plain-text form is a single line break.
 */
using System.Text;

namespace Draverio.MarkDown.Core
{
    public class MMDSeperator : MMDInline
    {
        public MMDSeperator(MMDInline _parent) : base(_parent)
        {
        }

        internal override void BuildPlainText(StringBuilder sb)
        {
            sb.AppendLine();
        }

    }
}
