/*
 * Holds a markdown image that Regex splits into label, url and optional tooltip, and
 * BuildPlainText writes it back in the same ![label](url "tooltip") form.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 画像 "![label](url "tooltip")"
    /// </summary>
    public class MMDImage : MMDInline
    {
        /// <summary>
        /// Groups 1 to 3 are label, url and the optional tooltip.
        /// </summary>
        public static readonly Regex Regex = new Regex(@"!\[([^\]]*)\]\(([^\)\s]+)(?:\s+""([^""]*)"")?\)", RegexOptions.Compiled);

        public MMDImage(MMDInline _parent) : base(_parent)
        {
        }

        public MMDTextLine Label { get { return label; } set { label = value; } }
        private MMDTextLine label;

        public string Url { get { return url; } set { url = value; } }
        private string url;

        public string Tooltip { get { return tooltip; } set { tooltip = value; } }
        private string tooltip;

        internal override void BuildPlainText(StringBuilder sb)
        {
            sb.Append("![");
            // A null label leaves the brackets empty, giving "![](pic.png)".
            label?.BuildPlainText(sb);
            sb.Append("](").Append(url);
            // The tooltip part is written only when it is non-empty, so a null or empty tooltip
            // adds no quotes.
            if (!string.IsNullOrEmpty(tooltip)) sb.Append(" \"").Append(tooltip).Append('"');
            sb.Append(')');
        }
    }
}
