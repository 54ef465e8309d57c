/*
 * Base for shapes drawn with WPF: it keeps opacity, stroke thickness and stroke style, and Apply
 * copies them with the inherited Background and Foreground onto a System.Windows.Shapes.Shape.
 * Style numbers become dash patterns through GetDashArray, and style 0 hides the stroke. Counter
 * reports each value to the file store through PropCountUp. Save writes an attribute only when the
 * value differs from PropMostlyOften, while Load starts from PropMostlyOften and then applies any
 * attributes present.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV圖形物件類
    /// </summary>
    public abstract class UDVShape : UDVObject, IUDVShape
    {

        public abstract IEnumerable<IUDVShapeControlPoint> GetControlPoints();

        public abstract IEnumerable<IUDVShapeDashLine> GetDashLines();

        private double opacity = 1;

        /// <summary>
        /// 透明度
        /// </summary>
        public double Opacity
        {
            get { return opacity; }
            set
            {
                IvProp0(nameof(Opacity));
                opacity = value;
                IvProp1(nameof(Opacity));
            }
        }

        private int strokethickness = 1;

        /// <summary>
        /// 筆劃線寬
        /// </summary>
        public int StrokeThickness
        {
            get { return strokethickness; }
            set
            {
                IvProp0(nameof(StrokeThickness));
                strokethickness = value;
                IvProp1(nameof(StrokeThickness));
            }
        }

        /// <summary>
        /// The default 1 falls to the empty dash array in GetDashArray and so draws a solid line.
        /// </summary>
        private int strokestyle = 1;

        /// <summary>
        /// 筆劃樣式
        /// </summary>
        public int StrokeStyle
        {
            get { return strokestyle; }
            set
            {
                IvProp0(nameof(StrokeStyle));
                strokestyle = value;
                IvProp1(nameof(StrokeStyle));
            }
        }


        /// <summary>
        /// Always reports true and ignores assignments, so copying or loading cannot turn it off.
        /// </summary>
        public override bool SizeToContent
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// WPF measures StrokeDashArray in multiples of StrokeThickness, so style 4 at thickness 2
        /// draws dash 8, gap 2, dash 4, gap 2; any style outside 2 to 5 gets an empty array and a
        /// solid line.
        /// </summary>
        public virtual double[] GetDashArray(int style)
        {
            switch (style)
            {
                case 2:
                    return new double[] { 4, 1 };
                case 3:
                    return new double[] { 2, 1 };
                case 4:
                    return new double[] { 4, 1, 2, 1 };
                case 5:
                    return new double[] { 4, 1, 2, 1, 2, 1 };
                default:
                    return new double[] { };
            }
        }

        public virtual void Apply(Shape wpfshape)
        {
            wpfshape.Opacity = opacity;
            wpfshape.StrokeThickness = strokethickness;
            wpfshape.Fill = Background;
            // Style 0 keeps the stroke but paints it with a transparent brush.
            wpfshape.Stroke = StrokeStyle == 0 ? Brushes.Transparent : Foreground;
            wpfshape.StrokeDashCap = PenLineCap.Flat;
            wpfshape.StrokeDashArray = new DoubleCollection(GetDashArray(StrokeStyle));
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            // Stroke settings are copied only from another UDVShape; other sources leave them
            // unchanged.
            if (_that is UDVShape)
            {
                var d = (UDVShape)_that;
                Opacity = d.Opacity;
                StrokeThickness = d.StrokeThickness;
                StrokeStyle = d.StrokeStyle;
            }

        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp(nameof(Opacity), Opacity);
            fs.PropCountUp(nameof(StrokeThickness), StrokeThickness);
            fs.PropCountUp(nameof(StrokeStyle), StrokeStyle);
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // An attribute is omitted when it equals PropMostlyOften for that name, and Load
            // restores the omitted value from the same call.
            if (Opacity != fs.PropMostlyOften<double>(nameof(Opacity))) xe.SetV(nameof(Opacity), Opacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (StrokeThickness != fs.PropMostlyOften<int>(nameof(StrokeThickness))) xe.SetI(nameof(StrokeThickness), StrokeThickness);
            if (StrokeStyle != fs.PropMostlyOften<int>(nameof(StrokeStyle))) xe.SetI(nameof(StrokeStyle), StrokeStyle);
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // Defaults are set before the attributes are read so that any attribute present
            // overrides them.
            Opacity = fs.PropMostlyOften<double>(nameof(Opacity));
            StrokeThickness = fs.PropMostlyOften<int>(nameof(StrokeThickness));
            StrokeStyle = fs.PropMostlyOften<int>(nameof(StrokeStyle));

            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case nameof(Opacity):
                        // Opacity goes through UDVFileStored.ParseNumber, while the two integer
                        // settings use int.Parse.
                        Opacity = UDVFileStored.ParseNumber(attr.Value);
                        break;
                    case nameof(StrokeThickness):
                        StrokeThickness = int.Parse(attr.Value);
                        break;
                    case nameof(StrokeStyle):
                        StrokeStyle = int.Parse(attr.Value);
                        break;
                }
            }
        }


        protected UDVShape() { }

    }
}
