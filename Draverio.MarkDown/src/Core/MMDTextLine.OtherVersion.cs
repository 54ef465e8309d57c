/*
 * Turns one line of marked-up text into a tree of styled inline runs. _Analyze tries the patterns
 * in a fixed priority order: hyperlink, macro, the four colour tag forms from most to least
 * specific, then bold-italic, bold, italic, strike-through and underline. The first pattern that
 * matches anywhere decides how the whole string is split. _GenerateRuns walks every match of that
 * one pattern and uses a delegate to build a styled child for each. Text between matches becomes
 * plain child lines, which are analysed again recursively. Each child copies style from its parent
 * line when it is built and then overrides it, so nested markup stacks up.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 文本行 表示一个段落 文本的分割或设置在此完成
    /// </summary>
    public class MMDTextLine : MMDInline
    {
        /// <summary>
        /// 正则匹配 表达式
        /// </summary>
        public static readonly Regex Regex_Bold           = new Regex("(^|[^\\\\])\\*\\*([^\\*]+)\\*\\*",                            RegexOptions.Compiled);
        /// <summary>
        /// Group 1 takes either the start of the string or one character that is not a backslash,
        /// so a marker written after a backslash does not match. That lead character is part of the
        /// match, so _AddLead has to put it back as plain text.
        /// </summary>
        public static readonly Regex Regex_Itatic         = new Regex("(^|[^\\\\])\\*([^\\*]+)\\*",                                  RegexOptions.Compiled);
        /// <summary>
        /// _Analyze must test this before Bold and Italic: on "***x***" Bold would match "***x**"
        /// with "*" as its lead character and leave a stray "*".
        /// </summary>
        public static readonly Regex Regex_BoldItatic     = new Regex("(^|[^\\\\])\\*\\*\\*([^\\*]+)\\*\\*\\*",                       RegexOptions.Compiled);
        public static readonly Regex Regex_Underline      = new Regex("(^|[^\\\\])\\-([^\\-]+)\\-",                                  RegexOptions.Compiled);    // -abcdefg-
        /// <summary>
        /// This is tested before Regex_Underline: on "--a--" Underline would match "--a-" with "-"
        /// as its lead and underline only "a".
        /// </summary>
        public static readonly Regex Regex_Deleteline     = new Regex("(^|[^\\\\])\\-\\-([^\\-]+)\\-\\-",                            RegexOptions.Compiled);    // --abcdefa--
        /// <summary>
        /// The four hex pairs reach Color.FromArgb in order as its alpha, red, green and blue
        /// arguments, so "#[FF0000FF]hi#" gives opaque blue text "hi". The content excludes '#', so
        /// colour tags cannot nest inside one another.
        /// </summary>
        public static readonly Regex Regex_Color          = new Regex("(^|[^\\\\])#\\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\\]([^#]*)#", RegexOptions.Compiled);        // #[AARRGGBB]abcdefg#
        /// <summary>
        /// This form and the two longer ones are tried before Regex_Color, because Regex_Color
        /// would match "#[FF000000]#" with empty content and leave "[12]abc#" as plain text.
        /// </summary>
        public static readonly Regex Regex_Color_FontSize = new Regex("(^|[^\\\\])#\\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\\]#\\[([0-9]+)\\]([^#]*)#", RegexOptions.Compiled);
        public static readonly Regex Regex_Color_FontSize_FontFamily = new Regex("(^|[^\\\\])#\\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\\]#\\[([0-9]+)\\]#\\[([^\\]]+)\\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// Group 8 holds the alignment name and group 9 the content; groups 6 to 8 are the size,
        /// the family and the alignment.
        /// </summary>
        public static readonly Regex Regex_Color_FontSize_FontFamily_Alignment = new Regex("(^|[^\\\\])#\\[([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])([0-9A-Fa-f][0-9A-Fa-f])\\]#\\[([0-9]+)\\]#\\[([^\\]]+)\\]#\\[([^\\]]+)\\]([^#]*)#", RegexOptions.Compiled);
        /// <summary>
        /// This is only copied from the parent line in _InheritedParent.
        /// </summary>
        protected int capital = 0;              // 首字母移位
        protected Enum_TextStyle textstyle = Enum_TextStyle.None;       //辅助样式
        protected string text = String.Empty;   //纯文本
        protected int number = 0;               //字号
        protected Brush color = null;           //颜色
        /// <summary>
        /// -1 is the initial value, so lines with no size tag in any ancestor carry -1.
        /// </summary>
        protected int fontsize = -1;            //字体大小
        protected string fontfamily = null;     //字体
        protected TextAlignment? alignment = null;  //对齐
        /// <summary>
        /// Child runs in source order. _Analyze fills either this list or the text field, never
        /// both, but GetFullText reads both.
        /// </summary>
        protected List<MMDInline> runs;         //段

        /// <summary>
        /// 默认构造
        /// </summary>
        /// <param name="_parent">父亲</param>
        public MMDTextLine(MMDInline _parent) : base(_parent)
        {
            // These resets repeat the field initialisers; runs must exist before _Analyze adds to
            // it.
            capital = 0;
            number = 0;
            textstyle = Enum_TextStyle.None;
            text = String.Empty;
            color = null;
            runs = new List<MMDInline>();
            // Inheriting before any analysis means children created later copy this line's style.
            this._InheritedParent();
        }
        /// <summary>
        /// 带传入字符串
        /// </summary>
        /// <param name="_parent">父亲</param>
        public MMDTextLine(MMDInline _parent, String _text) : base(_parent)
        {
            capital = 0;
            number = 0;
            textstyle = Enum_TextStyle.None;
            text = String.Empty;
            color = null;
            runs = new List<MMDInline>();
            this._InheritedParent();
            // Analysis runs last, so the styled children it creates inherit the style copied just
            // above.
            this._Analyze(_text);
        }
        /// <summary>
        /// 转换为字符串 获取全文本
        /// </summary>
        /// <returns>全文本</returns>
        public override string ToString()
        {
            // Returns the text of the whole subtree with the markup stripped, as built by
            // GetFullText.
            return this.GetFullText();
        }
        /// <summary>
        /// 获取设置 首字母移位
        /// </summary>
        public int Capital
        {
            get
            {
                return capital;
            }
            set
            {
                capital = value;
            }
        }
        /// <summary>
        /// 获取设置 辅助样式
        /// </summary>
        public Enum_TextStyle TextStyle
        {
            get
            {
                return textstyle;
            }
            set
            {
                textstyle = value;
            }
        }
        /// <summary>
        /// 获取设置 纯文本
        /// </summary>
        public virtual String Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        /// <summary>
        /// 获取设置 标题集
        /// </summary>
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }
        /// <summary>
        /// 获取设置 颜色
        /// </summary>
        public Brush Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        /// <summary>
        /// 设置 字体大小
        /// </summary>
        public int FontSize
        {
            get
            {
                return fontsize;
            }
            set
            {
                fontsize = value;
            }
        }
        /// <summary>
        /// 设置 字体名称
        /// </summary>
        public String FontFamily
        {
            get
            {
                return fontfamily;
            }
            set
            {
                fontfamily = value;
            }
        }
        /// <summary>
        /// 设置 对齐矢量
        /// </summary>
        public TextAlignment? Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }
        /// <summary>
        /// 获取 段集
        /// </summary>
        public IList<MMDInline> Runs
        {
            // Returns the live list itself, so additions through this property change the tree.
            get
            {
                return runs;
            }
        }
        /// <summary>
        /// 辅助 获取对齐矢量
        /// </summary>
        /// <returns></returns>
        public TextAlignment? GetAlignmentDownward ()
        {
            // The line's own alignment wins. Otherwise the result is the first alignment found in
            // a depth-first search of the child lines. For "ab#[FF000000]#[12]#[Arial]#[Right]cd#"
            // the root has none and its second run has Right, so Right is returned.
            if (this.Alignment.HasValue)
            {
                return this.Alignment;
            }

            TextAlignment? result = null;

            foreach (var run in this.runs)
            {
                // Runs that are not MMDTextLine are skipped and cannot supply an alignment.
                if (run is MMDTextLine)
                {
                    TextAlignment? t_align = ((MMDTextLine)run).GetAlignmentDownward();

                    if (t_align.HasValue)
                    {
                        result = t_align;
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// 辅助 获取全文本
        /// </summary>
        /// <returns>全文本</returns>
        public String GetFullText()
        {
            // The line's own text comes first, then each child's full text in order. For "a**b**c"
            // the runs are "a", bold "b" and "c", so the result is "abc".
            StringBuilder sb = new StringBuilder();

            if (!String.IsNullOrEmpty(this.Text)) // 如果存在Text
            {
                sb.Append(this.Text);
            }

            foreach (var run in runs)             // 组合runs中的文本
            {
                // Runs of other types add nothing to the text.
                if (run is MMDTextLine)
                {
                    sb.Append(((MMDTextLine)run).GetFullText());
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// 辅助 将带反斜杠的文本进行Char转义
        /// </summary>
        /// <param name="_text">原文本字符</param>
        /// <returns>被转义的文本</returns>
        protected String ConvertChar(String _text)
        {
            // Processes backslash escapes one character at a time: "\n" and "\r" both become a
            // newline, "\t" becomes a tab, and any other escaped character is kept as written, so
            // "\*" gives "*" and "\\" gives "\". A lone backslash at the end leaves slash set and
            // is dropped.
            StringBuilder oSb = new StringBuilder();
            bool slash = false;

            foreach (char c in _text)
            {
                if (c == '\\' && !slash)
                {
                    slash = true;
                }
                else if (slash)
                {
                    switch (c)
                    {
                        case 'n':
                        case 'r':
                            oSb.Append('\n');
                            break;
                        case 't':
                            oSb.Append('\t');
                            break;
                        default:
                            oSb.Append(c);
                            break;
                    }

                    slash = false;
                }
                else
                {
                    oSb.Append(c);
                }
            }

            return oSb.ToString();
        }
        /// <summary>
        /// 辅助 分割并判断特殊符号
        /// </summary>
        /// <param name="_text"></param>
        protected void _Analyze(String _text)
        {
            Match match;

            // Only the first pattern that matches is used at this level. Other markup in the gaps
            // is picked up because each gap line runs _Analyze again. For "**a** and -b-", Bold
            // splits the line and the gap " and -b-" finds the underline.
            if ((match = MMDHyperlink.Regex.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    // The link label becomes a child line parented to the hyperlink, so markup
                    // inside the label is also parsed; group 2 supplies the Url.
                    MMDHyperlink hyp = new MMDHyperlink(this);
                    hyp.Text = String.Empty;
                    hyp.Url = _m.Groups[2].ToString();
                    hyp.runs.Add (new MMDTextLine(hyp, _m.Groups[1].ToString()));

                    return hyp;
                });
            }
            else if ((match = MMDMacro.Regex.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    // Only Key is taken, from group 1.
                    MMDMacro hyp = new MMDMacro(this);
                    hyp.Key = _m.Groups[1].ToString();
                    return hyp;
                });
            }
            else if ((match = Regex_Color_FontSize_FontFamily_Alignment.Match(_text)).Success)
            {
                // The style values are parsed inside the lambda, separately for every match in the line.
                this._GenerateRuns(_text, match, (_m) =>
                {
                    // byte.TryParse always assigns its out argument, so these initial values are
                    // replaced; the regex allows only hex pairs here, so each parse succeeds.
                    byte r = 0xff;
                    byte g = 0x00;
                    byte b = 0x00;
                    byte a = 0x00;
                    Int32 font_size = -1;
                    String font_family = null;
                    TextAlignment? alignment = null;
                    TextAlignment t_align = TextAlignment.Center;
                    String text = _m.Groups[9].Value;

                    byte.TryParse(_m.Groups[2].Value, NumberStyles.HexNumber, null, out r);
                    byte.TryParse(_m.Groups[3].Value, NumberStyles.HexNumber, null, out g);
                    byte.TryParse(_m.Groups[4].Value, NumberStyles.HexNumber, null, out b);
                    byte.TryParse(_m.Groups[5].Value, NumberStyles.HexNumber, null, out a);
                    // A digit string too large for Int32 makes TryParse fail and sets font_size to
                    // 0.
                    Int32.TryParse(_m.Groups[6].Value, out font_size);
                    font_family = _m.Groups[7].Value;

                    // An unrecognised name leaves alignment null. The assignment to tl.Alignment
                    // below then clears any alignment tl inherited from this line.
                    if (Enum.TryParse(_m.Groups[8].Value, out t_align))
                    {
                        alignment = new TextAlignment?(t_align);
                    }
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(r, g, b, a);
                    Brush brush = new SolidColorBrush(color);

                    // The lead character is added to this line's runs before _GenerateRuns adds
                    // the child the delegate returns, so it stays in front of the styled run.
                    this._AddLead(_m);
                    // The child is built with the one-argument constructor, so its style can be
                    // set before its content is analysed.
                    MMDTextLine tl = new MMDTextLine(this);
                    tl.Color = brush;
                    tl.FontSize = font_size;
                    tl.FontFamily = font_family;
                    tl.Alignment = alignment;
                    // Analysing after the properties are set lets the grandchildren inherit the
                    // new colour, size, family and alignment.
                    tl._Analyze(text);

                    return tl;
                });
            }
            else if ((match = Regex_Color_FontSize_FontFamily.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    byte r = 0xff;
                    byte g = 0x00;
                    byte b = 0x00;
                    byte a = 0x00;
                    Int32 font_size = -1;
                    String font_family = null;
                    String text = _m.Groups[8].Value;

                    byte.TryParse(_m.Groups[2].Value, NumberStyles.HexNumber, null, out r);
                    byte.TryParse(_m.Groups[3].Value, NumberStyles.HexNumber, null, out g);
                    byte.TryParse(_m.Groups[4].Value, NumberStyles.HexNumber, null, out b);
                    byte.TryParse(_m.Groups[5].Value, NumberStyles.HexNumber, null, out a);
                    Int32.TryParse(_m.Groups[6].Value, out font_size);
                    font_family = _m.Groups[7].Value;

                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(r, g, b, a);
                    Brush brush = new SolidColorBrush(color);

                    this._AddLead(_m);
                    MMDTextLine tl = new MMDTextLine(this);
                    tl.Color = brush;
                    tl.FontSize = font_size;
                    tl.FontFamily = font_family;
                    // Alignment is not set, so the child keeps what it inherited from this line.
                    tl._Analyze(text);

                    return tl;
                });
            }
            else if ((match = Regex_Color_FontSize.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    byte r = 0xff;
                    byte g = 0x00;
                    byte b = 0x00;
                    byte a = 0x00;
                    Int32 font_size = -1;
                    String text = _m.Groups[7].Value;

                    byte.TryParse(_m.Groups[2].Value, NumberStyles.HexNumber, null, out r);
                    byte.TryParse(_m.Groups[3].Value, NumberStyles.HexNumber, null, out g);
                    byte.TryParse(_m.Groups[4].Value, NumberStyles.HexNumber, null, out b);
                    byte.TryParse(_m.Groups[5].Value, NumberStyles.HexNumber, null, out a);
                    Int32.TryParse(_m.Groups[6].Value, out font_size);

                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(r, g, b, a);
                    Brush brush = new SolidColorBrush(color);

                    this._AddLead(_m);
                    MMDTextLine tl = new MMDTextLine(this);
                    tl.Color = brush;
                    tl.FontSize = font_size;
                    // Family and alignment are inherited unchanged; only colour and size are
                    // overridden.
                    tl._Analyze(text);

                    return tl;
                });
            }
            else if ((match  = Regex_Color.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    byte r = 0xff;
                    byte g = 0x00;
                    byte b = 0x00;
                    byte a = 0x00;
                    String text = _m.Groups[6].Value;

                    byte.TryParse(_m.Groups[2].Value, NumberStyles.HexNumber, null, out r);
                    byte.TryParse(_m.Groups[3].Value, NumberStyles.HexNumber, null, out g);
                    byte.TryParse(_m.Groups[4].Value, NumberStyles.HexNumber, null, out b);
                    byte.TryParse(_m.Groups[5].Value, NumberStyles.HexNumber, null, out a);

                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(r, g, b, a);
                    Brush brush = new SolidColorBrush(color);

                    this._AddLead(_m);
                    MMDTextLine tl = new MMDTextLine(this);
                    tl.Color = brush;
                    // Only the colour changes here. Unlike the longer forms, the inherited size is
                    // kept rather than replaced.
                    tl._Analyze(text);

                    return tl;
                });
            }

            #region 文本修饰
            else if ((match = Regex_BoldItatic.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    MMDTextLine newtextline = new MMDTextLine(this);
                    // The flags are OR-ed onto the style inherited from this line, so bold inside
                    // a coloured span keeps the colour and any earlier flags.
                    newtextline.TextStyle |= Enum_TextStyle.Bold;
                    newtextline.TextStyle |= Enum_TextStyle.Itatic;
                    this._AddLead(_m);
                    // Group 2 is the text between the markers; it is analysed again so it can hold
                    // other markup.
                    newtextline._Analyze(_m.Groups[2].ToString());

                    return newtextline;
                });
            }
            else if ((match = Regex_Bold.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    MMDTextLine newtextline = new MMDTextLine(this);
                    newtextline.TextStyle |= Enum_TextStyle.Bold;
                    this._AddLead(_m);
                    newtextline._Analyze(_m.Groups[2].ToString());
                    
                    return newtextline;
                });
            }
            else if ((match = Regex_Itatic.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    MMDTextLine newtextline = new MMDTextLine(this);
                    newtextline.TextStyle |= Enum_TextStyle.Itatic;
                    this._AddLead(_m);
                    newtextline._Analyze(_m.Groups[2].ToString());

                    return newtextline;
                });
            }
            else if ((match = Regex_Deleteline.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    MMDTextLine newtextline = new MMDTextLine(this);
                    newtextline.TextStyle |= Enum_TextStyle.DeleteLine;
                    this._AddLead(_m);
                    newtextline._Analyze(_m.Groups[2].ToString());

                    return newtextline;
                });
            }
            else if ((match = Regex_Underline.Match(_text)).Success)
            {
                this._GenerateRuns(_text, match, (_m) =>
                {
                    MMDTextLine newtextline = new MMDTextLine(this);
                    newtextline.TextStyle |= Enum_TextStyle.Underline;
                    this._AddLead(_m);
                    newtextline._Analyze(_m.Groups[2].ToString());

                    return newtextline;
                });
            }
            #endregion

            else
            {
                // No pattern matched, so this line is a leaf and holds the unescaped text.
                this.text = this.ConvertChar(_text);
            }
        }
        /// <summary>
        /// 辅助 生成runs
        /// </summary>
        /// <param name="_text">原文本字符</param>
        /// <param name="_match">匹配</param>
        /// <param name="_getrun">获得了段后的委托</param>
        protected void _GenerateRuns(String _text, Match _match, Func<Match, MMDInline> _getrun)
        {
            // lindex marks the end of the previous match. For "x**a**y**b**" the matches are
            // "x**a**" at 0 and "y**b**" at 6, no gap is found, and lindex ends at 12, the string
            // length. The runs are then x, bold a, y and bold b.
            Int32 lindex = 0;

            for (; _match.Success; _match = _match.NextMatch())
            {
                if (lindex < _match.Index)
                {
                    // The gap goes through the two-argument constructor, which analyses it for
                    // other markup.
                    runs.Add(new MMDTextLine(this, _text.Substring(lindex, _match.Index - lindex)));
                }

                // The delegate may add the lead run itself before this Add runs.
                runs.Add(_getrun(_match));

                lindex = _match.Index + _match.Length;
            }

            // Adds any text after the last match, or after lindex when that is the whole rest of
            // the string.
            if (lindex < _text.Length)
            {
                runs.Add(new MMDTextLine(this, _text.Substring(lindex)));
            }
        }
        /// <summary>
        /// 辅助 输出样式标记前被第一组捕获的字符
        /// </summary>
        /// <param name="_m">匹配</param>
        private void _AddLead(Match _m)
        {
            // Group 1 is empty when the match starts at the beginning of the string, through the ^
            // alternative.
            if (_m.Groups[1].Length > 0)
            {
                runs.Add(new MMDTextLine(this, _m.Groups[1].Value));
            }
        }
        /// <summary>
        /// 辅助 继承父级属性
        /// </summary>
        protected void _InheritedParent ()
        {
            // Lines whose parent is not an MMDTextLine keep the defaults set in the constructor.
            if (!(this.Parent is MMDTextLine))
            {
                return;
            }

            MMDTextLine parenttl = (MMDTextLine)this.Parent;
            // Six style fields are copied; Text, Number and Runs are not. The Brush is assigned by
            // reference, so parent and child share one brush object.
            this.TextStyle = parenttl.TextStyle;
            this.Capital = parenttl.Capital;
            this.Color = parenttl.Color;
            this.FontSize = parenttl.FontSize;
            this.FontFamily = parenttl.FontFamily;
            this.Alignment = parenttl.Alignment;
        }
    }
}
