/*
 * Draws an "X" glyph, 14 units square, as one closed, filled StreamGeometry. It uses a light fill
 * and a thin half-transparent outline, shared by all instances as frozen static objects.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI.Windows
{
    public class CloseButtonContent : UserControl
    {
        /// <summary>
        /// Frozen in the static constructor, so these objects can be shared across threads and
        /// cannot be modified. The fields themselves can be replaced, and a new value is used on
        /// the next render.
        /// </summary>
        public static Brush Brush_Default;

        public static Pen Pen_Default;

        static CloseButtonContent()
        {
            Brush_Default = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240));
            Pen_Default = new Pen(new SolidColorBrush(Color.FromArgb(128, 128, 128, 128)), 0.75);
            Brush_Default.Freeze();
            Pen_Default.Freeze();
        }

        public CloseButtonContent()
        {
            Width = 14;
            Height = 14;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // The glyph size is fixed at 14 to match the constructor's Width and Height, so
            // resizing the control does not scale the drawing. pd sets how thick the arms are.
            double width = 14, height = 14, pd = 3;
            StreamGeometry geo = new StreamGeometry();
            Brush brush = Brush_Default;
            Pen pen = Pen_Default;
            using (StreamGeometryContext ctx2 = geo.Open())
            {
                // The twelve points trace the outline of the cross clockwise. Outer corners sit pd
                // in from each corner of the square, for example (3,0) and (0,3). Inner notches
                // sit pd/2·1.414 ≈ 2.12 from the center (7,7), for example (4.88,7).
                ctx2.BeginFigure(new Point(pd, 0), true, true);
                ctx2.LineTo(new Point(0, pd), true, true);
                ctx2.LineTo(new Point(width / 2 - pd / 2 * 1.414, height / 2), true, true);

                ctx2.LineTo(new Point(0, height - pd), true, true);
                ctx2.LineTo(new Point(pd, height), true, true);
                ctx2.LineTo(new Point(width / 2, height / 2 + pd / 2 * 1.414), true, true);

                ctx2.LineTo(new Point(width - pd, height), true, true);
                ctx2.LineTo(new Point(width, height - pd), true, true);
                ctx2.LineTo(new Point(width / 2 + pd / 2 * 1.414, height / 2), true, true);
                ctx2.LineTo(new Point(width, pd), true, true);
                ctx2.LineTo(new Point(width - pd, 0), true, true);
                ctx2.LineTo(new Point(width / 2, height / 2 - pd / 2 * 1.414), true, true);
            }
            ctx.DrawGeometry(brush, pen, geo);
        }
    }
}
