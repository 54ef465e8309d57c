using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 表: a caption row "| a | b |", an alignment row "|:--|--:|" and content rows. Texts holds
    /// the cells row by row, Columns.Count cells a row.
    /// </summary>
    public class MMDTable : MMDInline
    {
        /// <summary>
        /// One alignment cell: dashes with an optional ':' at either end.
        /// </summary>
        public static readonly Regex Regex_Column = new Regex(@"^(:?)-+(:?)$", RegexOptions.Compiled);

        /// <summary>
        /// Whether the reader sizes columns to their content instead of the alignment cells' width.
        /// </summary>
        public static bool AutoColumnWidth = false;

        public static Brush BorderBrush_Caption;
        public static Brush Background_Caption;
        public static Brush Foreground_Caption;
        public static Brush Background_Content0;
        public static Brush Foreground_Content0;
        public static Brush Background_Content1;
        public static Brush Foreground_Content1;

        /// <summary>
        /// Creates the shared, frozen table brushes once.
        /// </summary>
        public static void InitializeResources()
        {
            if (BorderBrush_Caption != null) return;
            Foreground_Caption = _Frozen(Color.FromArgb(255, 255, 255, 255));
            Background_Caption = _Frozen(Color.FromArgb(255, 72, 96, 114));
            Background_Content0 = _Frozen(Color.FromArgb(255, 255, 255, 255));
            Foreground_Content0 = _Frozen(Color.FromArgb(255, 0, 0, 0));
            Background_Content1 = _Frozen(Color.FromArgb(255, 232, 236, 240));
            Foreground_Content1 = _Frozen(Color.FromArgb(255, 0, 0, 0));
            BorderBrush_Caption = _Frozen(Color.FromArgb(255, 64, 64, 64));
        }

        private static Brush _Frozen(Color c)
        {
            var br = new SolidColorBrush(c);
            br.Freeze();
            return br;
        }

        public MMDTable(MMDInline _parent) : base(_parent)
        {
            this.columns = new List<MMDTableColumn>();
            this.texts = new List<MMDTextLine>();
        }

        public IList<MMDTableColumn> Columns { get { return columns; } }
        private List<MMDTableColumn> columns;

        public IList<MMDTextLine> Texts { get { return texts; } }
        private List<MMDTextLine> texts;

        /// <summary>
        /// Splits a row at '|'. One border '|' at each end is dropped, each cell is trimmed, and
        /// offsets gives where each cell's text starts in str. "| a | b |" gives "a", "b" at 2, 6.
        /// </summary>
        public static string[] ParseContents(string str, out int[] offsets)
        {
            var cells = new List<string>();
            var offs = new List<int>();
            int start = 0, end = str.Length;
            while (start < end && char.IsWhiteSpace(str[start])) start++;
            while (end > start && char.IsWhiteSpace(str[end - 1])) end--;
            if (start < end && str[start] == '|') start++;
            if (end > start && str[end - 1] == '|') end--;
            int cs = start;
            for (int i = start; i <= end; i++)
            {
                if (i < end && str[i] != '|') continue;
                int a = cs, b = i;
                while (a < b && char.IsWhiteSpace(str[a])) a++;
                while (b > a && char.IsWhiteSpace(str[b - 1])) b--;
                cells.Add(str.Substring(a, b - a));
                offs.Add(a);
                cs = i + 1;
            }
            offsets = offs.ToArray();
            return cells.ToArray();
        }

        public static string[] ParseCaptions(string str, out int[] offsets)
        {
            return ParseContents(str, out offsets);
        }

        /// <summary>
        /// Reads an alignment row. Null when any cell is not an alignment cell.
        /// </summary>
        public static MMDTableColumn[] ParseColumns(string str)
        {
            int[] offsets;
            string[] cells = ParseContents(str, out offsets);
            return ParseColumns(cells, 0, cells.Length, null);
        }

        /// <summary>
        /// Reads count alignment cells of ss from start. A column is as wide as its cell, or as
        /// widths gives when not null. Null when any cell is not an alignment cell.
        /// </summary>
        public static MMDTableColumn[] ParseColumns(string[] ss, int start, int count, int[] widths)
        {
            if (ss == null || count <= 0 || start + count > ss.Length) return null;
            var cols = new MMDTableColumn[count];
            for (int i = 0; i < count; i++)
            {
                string cell = (ss[start + i] ?? string.Empty).Trim();
                Match m = Regex_Column.Match(cell);
                if (!m.Success) return null;
                var col = new MMDTableColumn();
                bool left = m.Groups[1].Length > 0, right = m.Groups[2].Length > 0;
                col.Alignment = left && right ? Enum_Alignment.Center : right ? Enum_Alignment.Right : Enum_Alignment.Left;
                col.Width = System.Math.Max(col.Width, widths != null && i < widths.Length ? widths[i] : cell.Length);
                cols[i] = col;
            }
            return cols;
        }

        internal override void BuildPlainText(StringBuilder sb)
        {
            sb.Append('|');
            foreach (var col in columns)
            {
                sb.Append(' ');
                col.Caption?.BuildPlainText(sb);
                sb.Append(" |");
            }
            sb.AppendLine();
            sb.Append('|');
            foreach (var col in columns)
            {
                string dashes = new string('-', System.Math.Max(1, col.Width - 2));
                switch (col.Alignment)
                {
                    case Enum_Alignment.Center: sb.Append(':').Append(dashes).Append(':'); break;
                    case Enum_Alignment.Right: sb.Append('-').Append(dashes).Append(':'); break;
                    default: sb.Append(':').Append(dashes).Append('-'); break;
                }
                sb.Append('|');
            }
            for (int i = 0; i < texts.Count; i++)
            {
                if (columns.Count == 0 || i % columns.Count == 0)
                {
                    sb.AppendLine();
                    sb.Append('|');
                }
                sb.Append(' ');
                texts[i].BuildPlainText(sb);
                sb.Append(" |");
            }
        }
    }
}
