/*
 * Parses one line of markup into a tree of inline runs and writes it back as text. _Analyze tries
 * pattern families in a fixed order: hyperlink, macro, the four colour forms from longest to
 * shortest, bold-italic, bold, italic, strike, underline, then backtick reference. The first
 * family that matches anywhere is split out by _GenerateRuns, and every piece, plain or styled,
 * becomes a child MMDTextLine that analyses its own text again. Each child copies style from an
 * MMDTextLine parent in its constructor, so formatting builds up down the tree, and only leaves
 * with no match keep Text.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.MarkDown.Core
{
    public class MMDTextLine : MMDInline
    {
        /// <summary>
        /// Each pattern starts with group 1, (^|[^\\]), which is empty at the start of the text or
        /// else the one character before the opening marker; a backslash there blocks the match, so
        /// an escaped marker stays literal. In the style patterns group 2 is the marked content.
        /// </summary>
        public static readonly Regex Regex_Bold = new Regex(@"(^|[^\\])\*\*([^\*]+)\*\*", RegexOptions.Compiled);
        public static readonly Regex Regex_Itatic = new Regex(@"(^|[^\\])\*([^\*]+)\*", RegexOptions.Compiled);
        /// <summary>
        /// Regex_Bold would also match inside ***x***, taking the first star as its lead character
        /// and leaving a stray star, so _Analyze tries this pattern before Regex_Bold and
        /// Regex_Itatic.
        /// </summary>
        public static readonly Regex Regex_BoldItatic = new Regex(@"(^|[^\\])\*\*\*([^\*]+)\*\*\*", RegexOptions.Compiled);
        public static readonly Regex Regex_Underline = new Regex(@"(^|[^\\])\-([^\-]+)\-", RegexOptions.Compiled);
        /// <summary>
        /// Regex_Underline alone would match the first four characters of --x--, with the first
        /// dash as lead, and leave a stray dash, so this pattern is tried first.
        /// </summary>
        public static readonly Regex Regex_Deleteline = new Regex(@"(^|[^\\])\-\-([^\-]+)\-\-", RegexOptions.Compiled);
        /// <summary>
        /// Groups 2 to 5 are two hex digits each, read as A, R, G and B, so #[FF0000FF]blue# is
        /// opaque blue; group 6, the content, runs to the next # and cannot contain one.
        /// </summary>
        public static readonly Regex Regex_Color = new Regex(@"(^|[^\\])#\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// Regex_Color would match #[FF000000]#[12]x# as colour with empty content, which is why
        /// the colour forms are tried from longest to shortest; group 6 here is the decimal font
        /// size.
        /// </summary>
        public static readonly Regex Regex_Color_FontSize = new Regex(@"(^|[^\\])#\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\]#\[([0-9]+)\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// Adds group 7, a font family name running up to the next closing bracket.
        /// </summary>
        public static readonly Regex Regex_Color_FontSize_FontFamily = new Regex(@"(^|[^\\])#\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\]#\[([0-9]+)\]#\[([^\]]+)\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// Adds group 8, an alignment name that is parsed against TextAlignment; group 9 is the
        /// content.
        /// </summary>
        public static readonly Regex Regex_Color_FontSize_FontFamily_Alignment = new Regex(@"(^|[^\\])#\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\]#\[([0-9]+)\]#\[([^\]]+)\]#\[([^\]]+)\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// Backtick content becomes a run with Reference set to 1.
        /// </summary>
        public static readonly Regex Regex_Reference = new Regex(@"(^|[^\\])`([^`]+)`", RegexOptions.Compiled);
        /// <summary>
        /// Heading depth; BuildPlainText writes this many # characters.
        /// </summary>
        private int capital;
        private int reference;
        /// <summary>
        /// -1 until a size markup sets it or it is copied from a parent line.
        /// </summary>
        private int fontsize = -1;
        private Enum_TextStyle textstyle;
        private string text;
        /// <summary>
        /// Positive means a numbered list item, negative a bullet, zero neither.
        /// </summary>
        private int number;
        private Brush color;
        private string fontfamily;
        /// <summary>
        /// Null means no alignment of its own; GetAlignmentDownward then searches the child runs.
        /// </summary>
        private TextAlignment? alignment = null;
        /// <summary>
        /// Child runs in text order, filled by _GenerateRuns; a leaf holding Text has none.
        /// </summary>
        private List<MMDInline> runs;
        /// <summary>
        /// _InheritedParent runs last so that, under an MMDTextLine parent, the inherited style
        /// replaces the defaults set just before.
        /// </summary>
        public MMDTextLine(MMDInline _parent) : base(_parent)
        {
            this.capital = 0;
            this.reference = 0;
            this.number = 0;
            this.textstyle = Enum_TextStyle.None;
            this.text = string.Empty;
            this.color = null;
            this.runs = new List<MMDInline>();
            this._InheritedParent();
        }

        /// <summary>
        /// Inheritance happens before _Analyze, so every child created during parsing already sees
        /// this line's inherited style.
        /// </summary>
        public MMDTextLine(MMDInline _parent, string _text) : base(_parent)
        {
            this.capital = 0;
            this.reference = 0;
            this.number = 0;
            this.textstyle = Enum_TextStyle.None;
            this.text = string.Empty;
            this.color = null;
            this.runs = new List<MMDInline>();
            this._InheritedParent();
            this._Analyze(_text);
        }

        public override string ToString()
        {
            return this.GetFullText();
        }
        public int Capital
        {
            get { return this.capital; }
            set { this.capital = value; }
        }
        public int Reference
        {
            get { return this.reference; }
            set { this.reference = value; }
        }
        public Enum_TextStyle TextStyle
        {
            get { return this.textstyle; }
            set { this.textstyle = value; }
        }
        public virtual string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        public int Number
        {
            get { return this.number; }
            set { this.number = value; }
        }
        public Brush Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
        public int FontSize
        {
            get { return this.fontsize; }
            set { this.fontsize = value; }
        }
        public string FontFamily
        {
            get { return this.fontfamily; }
            set { this.fontfamily = value; }
        }
        public TextAlignment? Alignment
        {
            get { return this.alignment; }
            set { this.alignment = value; }
        }
        public IList<MMDInline> Runs => this.runs;
        /// <summary>
        /// Returns this line's alignment, or else the first non-null one found depth first through
        /// MMDTextLine children in order; other inline kinds are skipped, and the result is null
        /// when none is set.
        /// </summary>
        public TextAlignment? GetAlignmentDownward()
        {
            TextAlignment? ret = this.Alignment;
            if (ret.HasValue) return this.Alignment;
            foreach (MMDInline i in this.runs)
            {
                if (i is MMDTextLine textline_chile)
                {
                    TextAlignment? chile_ret = textline_chile.GetAlignmentDownward();
                    if (chile_ret.HasValue)
                    {
                        ret = chile_ret;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Joins Text with the full text of each MMDTextLine child, depth first, so markup
        /// characters are left out; for a**b**c the parent Text is empty and the runs a, b and c
        /// give abc.
        /// </summary>
        public string GetFullText()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(this.Text))
                sb.Append(this.Text);
            foreach (MMDInline i in this.runs)
            {
                if (i is MMDTextLine textline_chile)
                {
                    sb.Append(textline_chile.GetFullText());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes a heading or list prefix, then Text, then each run's own plain text; Capital 2
        /// gives "## ", Number 3 gives "3. " and Number -1 gives "* ".
        /// </summary>
        internal override void BuildPlainText(StringBuilder sb)
        {
            if (Capital > 0)
            {
                for (int i = 0; i < Capital; i++) sb.Append("#");
                sb.Append(" ");
            }
            if(Number != 0)
            {
                if(Number > 0) sb.AppendFormat("{0}. ", Number);
                else sb.Append("* ");
            }
            sb.Append(Text);
            foreach(MMDInline m in this.runs) m.BuildPlainText(sb);
        }
        /// <summary>
        /// Resolves backslash escapes: \n and \r become a newline, \t a tab, and any other escaped
        /// character is kept as itself, so \* gives * and \\ gives one backslash. A lone backslash
        /// at the end is dropped.
        /// </summary>
        protected string ConvertChar(string _text)
        {
            StringBuilder sb = new StringBuilder();
            bool iseqchar = false;
            foreach(char i in _text)
            {
                if (i == '\\' && !iseqchar) iseqchar = true;
                else if (iseqchar)
                {
                    switch (i)
                    {
                        case 'n':
                        case 'r': sb.Append('\n'); break;
                        case 't': sb.Append('\t'); break;
                        default: sb.Append(i); break;
                    }
                    iseqchar = false;
                }
                else sb.Append(i);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Only the first matching family is applied here; lower-priority markup in the gaps is
        /// found when _GenerateRuns builds each gap through the text constructor, which calls
        /// _Analyze again. Styled content is analysed again too, so bold inside a colour span
        /// works.
        /// </summary>
        protected void _Analyze(string _text)
        {
            Match match;
            if ((match = MMDHyperlink.Regex.Match(_text)).Success)
            {
                // Group 2 becomes the Url and group 1 the hyperlink's single text child, analysed
                // like any other text.
                this._GenerateRuns(_text, match, _m =>
                {
                    MMDHyperlink hyperlink = new MMDHyperlink(this)
                    {
                        Text = string.Empty,
                        Url = _m.Groups[2].ToString(),
                    };
                    hyperlink.runs.Add(new MMDTextLine(hyperlink, _m.Groups[1].ToString()));
                    return hyperlink;
                });
            }
            else if((match = MMDMacro.Regex.Match(_text)).Success)
            {
                // Only group 1 is kept, as the macro Key; the macro gets no children.
                this._GenerateRuns(_text, match, _m =>
                {
                    string key = _m.Groups[1].ToString();
                    return new MMDMacro(this)
                    {
                        Key = key,
                    };
                });
            }
            else if ((match = Regex_Color_FontSize_FontFamily_Alignment.Match(_text)).Success)
            {
                // These locals are captured by the lambda and overwritten on every match, so each
                // match's values replace the previous ones.
                byte A = 0xFF, R = 0x00, G = 0x00, B = 0x00;
                int fontsize = -1;
                string fontfamily = null;
                TextAlignment? alignment = null;
                TextAlignment ta_temp = System.Windows.TextAlignment.Center;
                this._GenerateRuns(_text, match, _m =>
                {
                    string text = _m.Groups[9].Value;
                    // The pattern admits exactly two hex digits per channel, so these parses
                    // succeed.
                    byte.TryParse(_m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber, null, out A);
                    byte.TryParse(_m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber, null, out R);
                    byte.TryParse(_m.Groups[4].Value, System.Globalization.NumberStyles.HexNumber, null, out G);
                    byte.TryParse(_m.Groups[5].Value, System.Globalization.NumberStyles.HexNumber, null, out B);
                    // Group 6 is one or more digits; a value too large for int makes TryParse fail
                    // and leaves fontsize at 0.
                    int.TryParse(_m.Groups[6].Value, out fontsize);
                    fontfamily = _m.Groups[7].Value;
                    // Reset first because the captured variable still holds the previous match's
                    // value. Enum.TryParse is case-sensitive here, so Center parses and center
                    // leaves null.
                    alignment = null;
                    if (System.Enum.TryParse(_m.Groups[8].Value, out ta_temp)) alignment = ta_temp;
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(A, R, G, B);
                    // Freezing makes the brush usable from other threads.
                    Brush brush = new SolidColorBrush(color); brush.Freeze();
                    // Initializer values apply after the constructor's _InheritedParent, so they
                    // override the inherited colour, size, family and alignment, while TextStyle
                    // and Capital still come from this line.
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        Color = brush,
                        FontSize = fontsize,
                        FontFamily = fontfamily,
                        Alignment = alignment,
                    };
                    // Analysed only after the properties are set, so this run's own children
                    // inherit them.
                    run._Analyze(text);
                    return run;
                });
            }
            else if ((match = Regex_Color_FontSize_FontFamily.Match(_text)).Success)
            {
                // Same as the branch above without the alignment group, so the run keeps the
                // alignment it inherits from this line.
                byte A = 0xFF, R = 0x00, G = 0x00, B = 0x00;
                int fontsize = -1;
                string fontfamily = null;
                this._GenerateRuns(_text, match, _m =>
                {
                    string text = _m.Groups[8].Value;
                    byte.TryParse(_m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber, null, out A);
                    byte.TryParse(_m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber, null, out R);
                    byte.TryParse(_m.Groups[4].Value, System.Globalization.NumberStyles.HexNumber, null, out G);
                    byte.TryParse(_m.Groups[5].Value, System.Globalization.NumberStyles.HexNumber, null, out B);
                    int.TryParse(_m.Groups[6].Value, out fontsize);
                    fontfamily = _m.Groups[7].Value;
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(A, R, G, B);
                    Brush brush = new SolidColorBrush(color); brush.Freeze();
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        Color = brush,
                        FontSize = fontsize,
                        FontFamily = fontfamily,
                    };
                    run._Analyze(text);
                    return run;
                });
            }
            else if ((match = Regex_Color_FontSize.Match(_text)).Success)
            {
                // Colour and size only; font family and alignment are inherited from this line.
                byte A = 0xFF, R = 0x00, G = 0x00, B = 0x00;
                int fontsize = -1;
                this._GenerateRuns(_text, match, _m =>
                {
                    string text = _m.Groups[7].Value;
                    byte.TryParse(_m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber, null, out A);
                    byte.TryParse(_m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber, null, out R);
                    byte.TryParse(_m.Groups[4].Value, System.Globalization.NumberStyles.HexNumber, null, out G);
                    byte.TryParse(_m.Groups[5].Value, System.Globalization.NumberStyles.HexNumber, null, out B);
                    int.TryParse(_m.Groups[6].Value, out fontsize);
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(A, R, G, B);
                    Brush brush = new SolidColorBrush(color); brush.Freeze();
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        Color = brush,
                        FontSize = fontsize,
                    };
                    run._Analyze(text);
                    return run;
                });
            }
            else if ((match = Regex_Color.Match(_text)).Success)
            {
                // Colour only; every other style value is inherited.
                byte A = 0xFF, R = 0x00, G = 0x00, B = 0x00;
                this._GenerateRuns(_text, match, _m =>
                {
                    string text = _m.Groups[6].Value;
                    byte.TryParse(_m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber, null, out A);
                    byte.TryParse(_m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber, null, out R);
                    byte.TryParse(_m.Groups[4].Value, System.Globalization.NumberStyles.HexNumber, null, out G);
                    byte.TryParse(_m.Groups[5].Value, System.Globalization.NumberStyles.HexNumber, null, out B);
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(A, R, G, B);
                    Brush brush = new SolidColorBrush(color); brush.Freeze();
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        Color = brush,
                    };
                    run._Analyze(text);
                    return run;
                });
            }
            else if ((match = Regex_BoldItatic.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    // Sets both flags, then analyses the content for more markup.
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        TextStyle = this.TextStyle | Enum_TextStyle.Bold | Enum_TextStyle.Itatic,
                    };
                    run._Analyze(_m.Groups[2].ToString());
                    return run;
                });
            }
            else if ((match = Regex_Bold.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        TextStyle = this.TextStyle | Enum_TextStyle.Bold,
                    };
                    run._Analyze(_m.Groups[2].ToString());
                    return run;
                });
            }
            else if ((match = Regex_Itatic.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        TextStyle = this.TextStyle | Enum_TextStyle.Itatic,
                    };
                    run._Analyze(_m.Groups[2].ToString());
                    return run;
                });
            }
            else if ((match = Regex_Deleteline.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        TextStyle = this.TextStyle | Enum_TextStyle.DeleteLine,
                    };
                    run._Analyze(_m.Groups[2].ToString());
                    return run;
                });
            }
            else if ((match = Regex_Underline.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    // OR-ing onto this line's TextStyle keeps outer styles, so -u- inside **...**
                    // yields a run that is bold and underlined.
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        TextStyle = this.TextStyle | Enum_TextStyle.Underline,
                    };
                    run._Analyze(_m.Groups[2].ToString());
                    return run;
                });
            }
            else if((match = Regex_Reference.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, _m =>
                {
                    // Reference is not copied by _InheritedParent, so children built from this
                    // content stay at 0.
                    MMDTextLine run = new MMDTextLine(this)
                    {
                        Reference = 1,
                    };
                    // The content is padded with one space on each side, so `x` yields a leaf
                    // whose text is " x ".
                    run._Analyze($" {_m.Groups[2]} ");
                    return run;
                });
            }
            else this.text = this.ConvertChar(_text);
        }
        /// <summary>
        /// Splits _text around every match of one pattern, appending in order a plain child for
        /// each gap and the child built by _getrun for each match; gaps and the tail are parsed
        /// again through the text constructor.
        /// </summary>
        protected void _GenerateRuns(string _text, Match _match, System.Func<Match, MMDInline> _getrun)
        {
            int lastindex = 0;
            for (; _match.Success; _match = _match.NextMatch())
            {
                // Group 1's lead character belongs to the gap, not the styled run: in a**b**c the
                // bold match starts at 0 with lead a, so the runs are a, bold b, and c.
                int lead = _match.Groups[1].Index == _match.Index ? _match.Groups[1].Length : 0;
                // Skips empty gaps, such as between adjacent matches or when a match opens the
                // text with an empty group 1.
                if (lastindex < _match.Index + lead)
                {
                    this.runs.Add(new MMDTextLine(this, _text.Substring(lastindex, _match.Index + lead - lastindex)));
                }
                this.runs.Add(_getrun(_match));
                // Moves past the whole match, so the closing marker appears in no run.
                lastindex = _match.Index + _match.Length;
            }
            if (lastindex < _text.Length)
            {
                this.runs.Add(new MMDTextLine(this, _text.Substring(lastindex)));
            }
        }
        /// <summary>
        /// Copies style only from an MMDTextLine parent; other parents leave the defaults. Number
        /// and Reference are not copied, so list numbering and reference marking stay on the line
        /// that set them.
        /// </summary>
        protected void _InheritedParent()
        {
            if (!(this.Parent is MMDTextLine textline_parent)) return;
            this.TextStyle = textline_parent.TextStyle;
            this.Capital = textline_parent.Capital;
            this.Color = textline_parent.Color;
            this.FontSize = textline_parent.FontSize;
            this.FontFamily = textline_parent.FontFamily;
            this.Alignment = textline_parent.Alignment;
        }
    }
}
