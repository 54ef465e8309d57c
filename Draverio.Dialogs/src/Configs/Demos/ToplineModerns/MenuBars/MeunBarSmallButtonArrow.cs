/*
 * Draws the small arrow glyph for the split part of the menu-bar button, using a colour that
 * follows the current theme.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Draverio.Common;
using Draverio.Common.UI.Themes;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    internal class MeunBarSmallButtonArrow : UserControl
    {

        /// <summary>
        /// （构造方法）
        /// </summary>
        public MeunBarSmallButtonArrow()
        {
            this.Width = 6;
            this.Height = 3;
        }


        /// <summary>
        /// 渲染事件
        /// </summary>
        /// <param name="ctx"></param>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            StreamGeometry geo = new StreamGeometry();
            // Black is the fallback when there is no current theme or its background is light.
            Brush bh = Brushes.Black;
            if (MUITheme.Now?.IsBackgroundDark ?? false)
                bh = Brushes.White;
            using (StreamGeometryContext c = geo.Open())
            {
                // A closed, filled three-point figure drawn with no outline pen, so its shape
                // comes only from the fill.
                c.BeginFigure(new Point(0, 0), true, true);
                c.LineTo(new Point(3, 3), true, true);
                c.LineTo(new Point(0, 6), true, true);
            }
            ctx.DrawGeometry(bh, null, geo);
        }

    }
}
