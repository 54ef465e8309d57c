using System.Text;
using System.Text.RegularExpressions;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// ハイパーリンク "[label](url)"; the label is its run.
    /// </summary>
    public class MMDHyperlink : MMDTextLine
    {
        /// <summary>
        /// Group 1 is the label and group 2 the url. A "![" image is not a link.
        /// </summary>
        public static readonly Regex Regex = new Regex(@"(?<!!)\[([^\]]+)\]\(([^\)\s]+)\)", RegexOptions.Compiled);

        public MMDHyperlink(MMDInline _parent) : base(_parent)
        {
        }

        public string Url { get { return url; } set { url = value; } }
        private string url;

        internal override void BuildPlainText(StringBuilder sb)
        {
            sb.Append('[');
            foreach (MMDInline run in this.Runs) run.BuildPlainText(sb);
            sb.Append("](").Append(url).Append(')');
        }
    }
}
