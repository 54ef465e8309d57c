/*
 * Draws a small filled triangle pointing down, 8 by 4 units. It is black, or white when the
 * current theme reports a dark background.
 */
using static Draverio.Common.App;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.Extensions.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars

{
    class MeunBarButtonArrow : UserControl
    {
        public MeunBarButtonArrow()
        {
            Width = 8D;
            Height = 4D;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            var geom = new StreamGeometry();
            var brush = Brushes.Black as Brush;
            // A null theme or a false flag keeps black; only an explicit true switches to white.
            // The theme is read again on each render.
            if (MUITheme.Now?.IsBackgroundDark == true) brush = Brushes.White;
            using (var cnt = geom.Open())
            {
                cnt.BeginFigure(new Point(0, 0), true, true);
                cnt.LineTo(new Point(8, 0), true, true);
                cnt.LineTo(new Point(4, 4), true, true);
            }
            ctx.DrawGeometry(brush, null, geom);
        }
    }
}
