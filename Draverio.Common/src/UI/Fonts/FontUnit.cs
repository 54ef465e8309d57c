/*
 * Holds one font setting: a typeface, a size and foreground and background brushes, tagged with a
 * usage and a status. The first constructor supplies the defaults. Load and Save move the settings
 * to and from XML attributes through extension helpers and a brush converter, and Clone copies
 * them into a new unit. The Apply overloads push selected parts onto a TextBlock, a Control or a
 * FormattedText. The Winform methods convert to and from System.Drawing fonts and colors.
 */
using Draverio.Common.Converters.Objects;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.Common.UI.Fonts
{
    //描述一个字体的各项设置
    /// <summary>
    /// 字体设置单元
    /// </summary>
    public class FontUnit
    {
        /// <summary>
        /// Family, style, weight and stretch are stored only here, and the four matching properties
        /// read and replace this value.
        /// </summary>
        private Typeface typeface;      //字体属性

        private FontUsage usage;        //用途
        private FontStatus status;      //状态

        private double fontsize;        //字体尺寸
        private Brush background;       //背景色
        private Brush foreground;       //前景色

        /// <summary>
        /// Load, Load(FontUnit) and the Winform setters leave usage and status untouched, so these
        /// are changed only here or through their own setters.
        /// </summary>
        public FontUnit(FontUsage _usage,FontStatus _status)
        {
            this.usage = _usage;
            this.status = _status;
            // A Typeface built from a name alone gets normal style, weight and stretch.
            this.typeface = new Typeface("微软雅黑");
            this.fontsize = 12;
            this.background = Brushes.Transparent;
            this.foreground = Brushes.Black;
        }

        /// <summary>
        /// 从XML文件加载
        /// </summary>
        /// <param name="_xe"></param>
        public FontUnit(XElement _xe)
        {
            XAttribute attr_usage = _xe.Attribute("FontUsage");
            XAttribute attr_status = _xe.Attribute("FontStatus");
            XAttribute attr_family = _xe.Attribute("FontFamily");
            XAttribute attr_style = _xe.Attribute("FontStyle");
            XAttribute attr_weight = _xe.Attribute("FontWeight");
            XAttribute attr_stretch = _xe.Attribute("FontStretch");
            XAttribute attr_size = _xe.Attribute("FontSize");
            XAttribute attr_fground = _xe.Attribute("Foreground");
            XAttribute attr_bground = _xe.Attribute("Background");
            // The usage and status attributes must both be present; if either is missing, the
            // constructor returns before any parsing.
            if (attr_status == null || attr_usage == null)
                return;
            // int.Parse throws FormatException on non-numeric text and OverflowException on values
            // outside the Int32 range.
            int intusage = int.Parse(attr_usage.Value);
            int intstatus = int.Parse(attr_status.Value);
        }

        public Typeface Typeface
        {
            get
            { return typeface; }
            set { typeface = value; }
        }

        public FontUsage Usage { get { return usage; } set { usage = value; } }

        public FontStatus Status { get { return status; } set { status = value; } }

        /// <summary>
        /// A Typeface cannot be changed in place, so each setter of Family, Style, Weight and
        /// Stretch builds a new one that carries over the other three parts. For example, setting
        /// Weight to Bold keeps the current family, style and stretch.
        /// </summary>
        public FontFamily Family
        {
            get
            {
                return typeface.FontFamily;
            }
            set
            {
                typeface = new Typeface(value, typeface.Style, typeface.Weight, typeface.Stretch);
            }
        }

        public FontStyle Style
        {
            get { return typeface.Style; }
            set { typeface = new Typeface(typeface.FontFamily, value, typeface.Weight, typeface.Stretch); }
        }

        public FontWeight Weight
        {
            get { return typeface.Weight; }
            set { typeface = new Typeface(typeface.FontFamily, typeface.Style, value, typeface.Stretch); }
        }

        public FontStretch Stretch
        {
            get { return typeface.Stretch; }
            set { typeface = new Typeface(typeface.FontFamily, typeface.Style, typeface.Weight, value); }
        }

        public double FontSize
        {
            get { return fontsize; }
            set { fontsize = value; }
        }

        public Brush Background
        {
            get { return background; }
            set { background = value; }
        }

        public Brush Foreground
        {
            get { return foreground; }
            set { foreground = value; }
        }

        public void Load(XElement xe)
        {
            QConverter_Brush cb = new QConverter_Brush();
            String fontfamily = xe.GetV("FontFamily");
            FontStyle fontstyle = FontStyles.Normal;
            // Style is matched by its text name. Any text other than the Italic or Oblique names,
            // including an absent value, leaves Normal. Save writes Style.ToString(), which
            // produces those same names.
            String strstyle = xe.GetV("FontStyle");
            if (strstyle == FontStyles.Italic.ToString())
                fontstyle = FontStyles.Italic;
            else if (strstyle == FontStyles.Oblique.ToString())
                fontstyle = FontStyles.Oblique;
            // Weight and stretch are stored as OpenType numbers; for example, Bold is 700 and
            // Normal stretch is 5. FromOpenTypeWeight accepts 1 to 999 and FromOpenTypeStretch
            // accepts 1 to 9, and both throw ArgumentOutOfRangeException outside those ranges.
            FontWeight fontweight = FontWeight.FromOpenTypeWeight(xe.GetI("FontWeight"));
            FontStretch fontstretch = FontStretch.FromOpenTypeStretch(xe.GetI("FontStretch"));
            this.typeface = new Typeface(new FontFamily(fontfamily), fontstyle, fontweight, fontstretch);
            // Size passes through float both here and in Save, so a value such as 12.5 round-trips
            // exactly, while a value that needs double precision is rounded.
            this.fontsize = xe.GetF("FontSize");
            // QConverter_Brush turns stored text into a brush with ToSource, and Save uses
            // ToTarget for the reverse.
            this.background = cb.ToSource(xe.GetV("Background"));
            this.foreground = cb.ToSource(xe.GetV("Foreground"));
        }

        /// <summary>
        /// Writes the same attribute names that Load reads. Usage and status are not written, so a
        /// unit reloaded this way keeps the usage and status it was created with.
        /// </summary>
        public void Save(XElement xe)
        {
            QConverter_Brush cb = new QConverter_Brush();
            xe.SetV("FontFamily", this.Family.ToString());
            xe.SetV("FontStyle", this.Style.ToString());
            xe.SetI("FontWeight", this.Weight.ToOpenTypeWeight());
            xe.SetI("FontStretch", this.Stretch.ToOpenTypeStretch());
            xe.SetF("FontSize", (float)this.FontSize);
            xe.SetV("Foreground", cb.ToTarget(Foreground));
            xe.SetV("Background", cb.ToTarget(Background));
        }

        /// <summary>
        /// The copy shares this unit's usage and status objects, and through Load(FontUnit) it also
        /// shares the same typeface and brush instances. A mutable brush changed in place therefore
        /// shows in both units.
        /// </summary>
        public FontUnit Clone()
        {
            FontUnit temp = new FontUnit(this.usage, this.status);
            temp.Load(this);
            return temp;
        }

        /// <summary>
        /// Copies by reference through the properties and leaves usage and status as they were.
        /// </summary>
        public void Load(FontUnit that)
        {
            this.Typeface = that.Typeface;
            this.FontSize = that.FontSize;
            this.Foreground = that.Foreground;
            this.Background = that.Background;
        }

        /// <summary>
        /// 字体应用方法，尝试将本单元所有非空属性应用于指定文本控件中
        /// </summary>
        public void Apply(TextBlock tl, Enum_ApplyAttribute attr = Enum_ApplyAttribute.All)
        {
            // Each assignment sits in its own try, so a failure in one is swallowed and the rest
            // still run. A property is applied only when its bit is set in attr; for example,
            // passing Family | Size changes just those two.
            try
            {
                if ((attr & Enum_ApplyAttribute.Family) != 0)
                    tl.FontFamily = this.Family;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Style) != 0)
                    tl.FontStyle = this.Style;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Stretch) != 0)
                    tl.FontStretch = this.Stretch;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Weight) != 0)
                    tl.FontWeight = this.Weight;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Size) != 0)
                    tl.FontSize = this.FontSize;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Foreground) != 0)
                    tl.Foreground = this.Foreground;
            }
            catch (Exception)
            { }
            try
            {
                if ((attr & Enum_ApplyAttribute.Background) != 0)
                    tl.Background = this.Background;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 字体应用方法，尝试将本单元所有非空属性应用于指定文本控件中
        /// </summary>
        public void Apply(Control ct, Enum_ApplyAttribute attr = Enum_ApplyAttribute.All)
        {
            // Uses the same bit tests and per-property try blocks as the TextBlock overload,
            // applied to a Control's font and brush properties.
            try
            {
                if ((attr & Enum_ApplyAttribute.Family) != 0)
                    ct.FontFamily = this.Family;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Style) != 0)
                    ct.FontStyle = this.Style;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Stretch) != 0)
                    ct.FontStretch = this.Stretch;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Weight) != 0)
                    ct.FontWeight = this.Weight;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Size) != 0)
                    ct.FontSize = this.FontSize;
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Foreground) != 0)
                    ct.Foreground = this.Foreground;
            }
            catch (Exception)
            { }
            try
            {
                if ((attr & Enum_ApplyAttribute.Background) != 0)
                    ct.Background = this.Background;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 字体应用方法，尝试将本单元所有非空属性应用于指定文字排版中
        /// </summary>
        public void Apply(FormattedText ft, Enum_ApplyAttribute attr = Enum_ApplyAttribute.All)
        {
            // The setters are called without a range, so each one covers the whole text.
            // FormattedText has no background setter, so the Background bit is ignored here.
            try
            {
                if ((attr & Enum_ApplyAttribute.Family) != 0)
                    ft.SetFontFamily(this.Family);
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Style) != 0)
                    ft.SetFontStyle(this.Style);
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Stretch) != 0)
                    ft.SetFontStretch(this.Stretch);
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Weight) != 0)
                    ft.SetFontWeight(this.Weight);
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Size) != 0)
                    ft.SetFontSize(this.FontSize);
            }
            catch (Exception)
            { }

            try
            {
                if ((attr & Enum_ApplyAttribute.Foreground) != 0)
                    ft.SetForegroundBrush(this.Foreground);
            }
            catch (Exception)
            { }
        }


        public FormattedText CreateFormattedText(string text, double maxwidth, int linecount)
        {
            // GetFormattedText receives only the typeface, size and foreground. MaxTextWidth then
            // wraps lines at maxwidth, and MaxLineCount cuts off text past linecount lines.
            FormattedText ft = text.GetFormattedText(this.typeface, fontsize, foreground);
            ft.MaxTextWidth = maxwidth;
            ft.MaxLineCount = linecount;
            return ft;
        }

        public System.Drawing.Font GetWinformFont()
        {
            // GDI+ has no oblique style and no numeric weight. Only Italic maps to Italic, so
            // Oblique becomes Regular. Any weight above Normal's 400 becomes Bold, for example
            // Medium at 500 or SemiBold at 600.
            System.Drawing.FontStyle wffstyle = System.Drawing.FontStyle.Regular;
            if (Style == FontStyles.Italic)
                wffstyle |= System.Drawing.FontStyle.Italic;
            if (Weight.ToOpenTypeWeight() > FontWeights.Normal.ToOpenTypeWeight())
                wffstyle |= System.Drawing.FontStyle.Bold;

            return new System.Drawing.Font(this.Family.ToString(), (float)FontSize, wffstyle);
        }

        public System.Drawing.Color GetWinformColor()
        {
            // Only a solid brush carries a single color; a gradient or other brush, or a null
            // foreground, yields Black. Alpha is copied, so a half-transparent brush stays
            // half-transparent.
            if (foreground is SolidColorBrush)
            {
                System.Windows.Media.Color wpfc = (foreground as SolidColorBrush).Color;
                return System.Drawing.Color.FromArgb(wpfc.A, wpfc.R, wpfc.G, wpfc.B);
            }
            return System.Drawing.Color.Black;
        }

        public void SetWinformFont(System.Drawing.Font wffont)
        {
            // This is the reverse mapping. The Bold flag gives weight 700 and anything else gives
            // Normal at 400, so a SemiBold unit sent through GetWinformFont comes back as Bold.
            // Italic gives Italic, other style flags such as Underline are dropped, and the
            // current stretch is kept.
            FontFamily wpffamily = new FontFamily(wffont.FontFamily.Name);
            FontStyle wpfstyle = FontStyles.Normal;
            FontWeight wpfweight = FontWeights.Normal;
            if ((wffont.Style & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
                wpfweight = FontWeights.Bold;
            if ((wffont.Style & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                wpfstyle = FontStyles.Italic;
            this.Typeface = new Typeface(wpffamily, wpfstyle, wpfweight, this.Stretch);

            this.FontSize = wffont.Size;
        }

        public void SetWinformColor(System.Drawing.Color wfcolor)
        {
            SolidColorBrush wpfcolor = new SolidColorBrush(Color.FromArgb(wfcolor.A, wfcolor.R, wfcolor.G, wfcolor.B));
            // A frozen brush cannot be modified and can be used from threads other than the one
            // that created it.
            wpfcolor.Freeze();
            this.Foreground = wpfcolor;
        }
    }
}
