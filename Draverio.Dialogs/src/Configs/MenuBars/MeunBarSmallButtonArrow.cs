/*
 * Draws a small filled triangle on a fixed 6 by 3 control, in white on a dark theme background and
 * black otherwise.
 */
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.MenuBars
{
    class MeunBarSmallButtonArrow : UserControl
    {
        public MeunBarSmallButtonArrow()
        {
            Width = 6D;
            Height = 3D;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var geo = new StreamGeometry();
            var brush = Brushes.Black;
            // With no current theme, the null check falls back to false, so the arrow stays black.
            if (MUITheme.Now?.IsBackgroundDark ?? false)
                brush = Brushes.White;

            using (var geoctx = geo.Open())
            {
                geoctx.BeginFigure(new Point(0D, 0D), true, true);
                geoctx.LineTo(new Point(3D, 3D), true, true);
                geoctx.LineTo(new Point(0D, 6D), true, true);
            }
            ctx.DrawGeometry(brush, null, geo);
        }
    }
}
