/*
 * A small swatch that previews the brush kind chosen by E: flat mid-gray for solid color, a
 * vertical black-to-gray gradient for linear, and a circular gradient from a black center to gray
 * edges for radial. The swatch fills the whole control with a 1-pixel black outline and is redrawn
 * whenever E or the render size changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI.Colors
{
    public class MBrushTypeIcon : Control
    {
        public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_MBrushType), typeof(MBrushTypeIcon), new PropertyMetadata(Enum_MBrushType.SolidColor, OnPropertyChanged_E));
        public Enum_MBrushType E
        {
            get => (Enum_MBrushType)GetValue(EProperty);
            set => SetValue(EProperty, value);
        }
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MBrushTypeIcon) ((MBrushTypeIcon)d).OnEChanged(e); }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public MBrushTypeIcon()
        {
            Width = 16;
            Height = 16;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            double w = ActualWidth;
            double h = ActualHeight;
            Pen pen = new Pen(Brushes.Black, 1);
            // Stays null for an unrecognized E, so only the outline is drawn.
            Brush brush = null;
            switch (E)
            {
                case Enum_MBrushType.SolidColor:
                    brush = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
                    break;
                case Enum_MBrushType.LinearGradient:
                    var lbrush = new LinearGradientBrush(
                        new GradientStopCollection()
                        {
                            new GradientStop(Color.FromArgb(255, 0, 0, 0),0),
                            new GradientStop(Color.FromArgb(255, 128, 128, 128),1)
                        });
                    // Start (0, 0) to end (0, 1) in relative units runs the gradient from top to
                    // bottom.
                    lbrush.StartPoint = new Point(0, 0);
                    lbrush.EndPoint = new Point(0, 1);
                    brush = lbrush;
                    break;
                case Enum_MBrushType.RadialGradient:
                    GradientStopCollection gs = new GradientStopCollection();
                    gs.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0));
                    gs.Add(new GradientStop(Color.FromArgb(255, 128, 128, 128), 1));
                    // Center and both radii of 0.5 in relative units make the circle span the
                    // swatch, and the origin in the middle puts the black stop at the center.
                    brush = new RadialGradientBrush(gs)
                    {
                        Center = new Point(0.5, 0.5),
                        GradientOrigin = new Point(0.5, 0.5),
                        RadiusX = 0.5,
                        RadiusY = 0.5,
                    };
                    break;
            }
            ctx.DrawRectangle(brush, pen, new Rect(0, 0, w, h));
        }
        /// <summary>
        /// OnRender reads ActualWidth and ActualHeight, so a size change must trigger a redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }
    }
}
