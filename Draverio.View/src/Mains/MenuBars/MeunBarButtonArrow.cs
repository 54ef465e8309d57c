/*
 * Draws a small filled downward-pointing triangle, 8 by 4, used as a button's drop-down arrow. It
 * is black by default and white when the current theme reports a dark background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// 选择按钮的箭头的UI
    /// </summary>
    class MeunBarButtonArrow : UserControl
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public MeunBarButtonArrow()
        {
            // 尺寸设定
            this.Width = 8;
            this.Height = 4;
        }
        //
        // Render
        //
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // 绘制流几何
            StreamGeometry streamgeometry = new StreamGeometry();
            Brush brush = Brushes.Black;
            // The theme is read at render time, so a theme change only shows once the control is
            // rendered again.
            if (Common.UI.Themes.MUITheme.Now?.IsBackgroundDark == true) brush = Brushes.White;
            using (StreamGeometryContext ctx2 = streamgeometry.Open())
            {
                // The points (0,0), (8,0) and (4,4) form a closed, filled triangle that fills the
                // control's fixed 8 by 4 size, with its tip at the bottom centre.
                ctx2.BeginFigure(new Point(0, 0), true, true);
                ctx2.LineTo(new Point(8, 0), true, true);
                ctx2.LineTo(new Point(4, 4), true, true);
            }
            ctx.DrawGeometry(brush, null, streamgeometry);
        }
    }
}
