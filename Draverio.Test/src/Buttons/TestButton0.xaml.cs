/*
 * Defines a button whose layout comes from its XAML, and a fixed 14 by 14 control that draws a
 * light gray X-shaped glyph with a thin translucent gray outline.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace Draverio.Test.Buttons
{
    public partial class TestButton0 : Button
    {
        public TestButton0()
        {
            InitializeComponent();
        }
    }
    public class TestButtonContent0 : UserControl
    {
        public TestButtonContent0()
        {
            this.Width = 14;
            this.Height = 14;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // These sizes match the 14 by 14 set in the constructor, so the glyph fills the
            // control.
            double w = 14.0;
            double h = 14.0;
            double dis = 3.0;
            // The twelve points trace a closed X: each arm ends in an outer corner cut dis = 3 in
            // from the edge, and the notches between arms sit dis/2 × 1.414 (about 2.12) from the
            // centre, so for example the left notch is at (7 − 2.12, 7) = (4.88, 7).
            StreamGeometry g = new StreamGeometry();
            Brush balancebrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xF0, 0xF0, 0xF0));
            Pen balancepen = new Pen(new SolidColorBrush(Color.FromArgb(128, 128, 128, 128)), 0.75);
            using (StreamGeometryContext sctx = g.Open())
            {

                sctx.BeginFigure(new Point(dis, 0), true, true);
                sctx.LineTo(new Point(0, dis), true, true);
                sctx.LineTo(new Point(w / 2.0 - dis / 2.0 * 1.414, h / 2.0), true, true);
                sctx.LineTo(new Point(0, h - dis), true, true);
                sctx.LineTo(new Point(dis, h), true, true);
                sctx.LineTo(new Point(w / 2.0, h / 2.0 + dis / 2.0 * 1.414), true, true);
                sctx.LineTo(new Point(w - dis, h), true, true);
                sctx.LineTo(new Point(w, h - dis), true, true);
                sctx.LineTo(new Point(w / 2.0 + dis / 2.0 * 1.414, h / 2.0), true, true);
                sctx.LineTo(new Point(w, dis), true, true);
                sctx.LineTo(new Point(w - dis, 0), true, true);
                sctx.LineTo(new Point(w / 2.0, h / 2.0 - dis / 2.0 * 1.414), true, true);
            }
            ctx.DrawGeometry(balancebrush, balancepen, g);
        }
    }
}
