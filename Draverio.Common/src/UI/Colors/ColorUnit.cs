/*
 * Bundles a brush with a usage and a status, saves only the brush as the text of an XML element
 * through QConverter_Brush, and converts between the WPF brush and System.Drawing colors. Clone
 * and Load(ColorUnit) copy references, so both units share the same Brush, ColorUsage and
 * ColorStatus objects.
 */
using Draverio.Common.Converters.Objects;
using System.Windows.Media;
using Xml = System.Xml.Linq;

namespace Draverio.Common.UI.Colors
{
    /// <summary>
    /// 색의 속성 단위. 색, 용도, 상태 묶음이다.
    /// </summary>
    public class ColorUnit
    {
        ColorUsage usage;
        ColorStatus status;
        Brush brush;
        public ColorUnit(ColorUsage _usage, ColorStatus _status, Brush _brush)
        {
            usage = _usage;
            status = _status;
            brush = _brush;
        }

        public ColorUsage Usage { get { return usage; } set { usage = value; } }
        public ColorStatus Status { get { return status; } set { status = value; } }
        public Brush Brush { get { return brush; } set { brush = value; } }

        /// <summary>
        /// Only the brush is written, replacing the element's value; Usage and Status are not
        /// saved.
        /// </summary>
        public void Save(Xml.XElement xe)
        {
            var converter = new QConverter_Brush();
            xe.Value = converter.ToTarget(brush);
        }
        public void Load(Xml.XElement xe)
        {
            var converter = new QConverter_Brush();
            brush = converter.ToSource(xe.Value);
        }
        /// <summary>
        /// Shallow copy: the new unit refers to the same Brush, Usage and Status objects as this
        /// one.
        /// </summary>
        public ColorUnit Clone()
        {
            return new ColorUnit(Usage, Status, Brush);
        }
        public void Load(ColorUnit that)
        {
            Usage = that.Usage;
            Status = that.Status;
            Brush = that.Brush;
        }

        /// <summary>
        /// 브러시를 WinForms에서 인식하는 색으로 변환한다.
        /// </summary>
        public System.Drawing.Color GetWinformColor()
        {
            if (brush is SolidColorBrush)
            {
                var scolor = (brush as SolidColorBrush).Color;
                // (255*A)/255 equals A, e.g. A=128 gives 32640/255 = 128, so alpha passes through
                // unchanged; any other kind of brush yields Black.
                return System.Drawing.Color.FromArgb((255*scolor.A)/255, scolor.R, scolor.G, scolor.B);
            }
            else
            {
                return System.Drawing.Color.Black;
            }
        }
        public void SetWinformColor(System.Drawing.Color wfcolor)
        {
            var scolor = Color.FromArgb(wfcolor.A, wfcolor.R, wfcolor.G, wfcolor.B);
            var tcolor = new SolidColorBrush(scolor);
            Brush = tcolor;
        }
        /// <summary>
        /// Keeps the current alpha when the brush is a SolidColorBrush, otherwise uses 255, and
        /// takes only RGB from wfcolor.
        /// </summary>
        public void SetWinformColorWithoutAlpha(System.Drawing.Color wfcolor)
        {
            byte alpha = 255;
            if ( Brush is SolidColorBrush)
            {
                alpha = (Brush as SolidColorBrush).Color.A;
            }
            var scolor = Color.FromArgb(alpha, wfcolor.R, wfcolor.G, wfcolor.B);
            var tcolor = new SolidColorBrush(scolor);
            Brush = tcolor;
        }
        /// <summary>
        /// Does nothing for other brush kinds; otherwise swaps in a new brush rather than changing
        /// the old one.
        /// </summary>
        public void SetAlpha(byte a)
        {
            if (Brush is SolidColorBrush)
            {
                var c = Brush as SolidColorBrush;
                Brush = new SolidColorBrush(Color.FromArgb(a,c.Color.R, c.Color.G, c.Color.B));
            }
        }
    }
}
