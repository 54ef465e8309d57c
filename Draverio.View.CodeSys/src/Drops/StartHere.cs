/*
 * Draws an 80x20 rectangular drop target labelled with the localized start-here text, placed 4
 * units in from the left and 2 units down from the top.
 */
using Draverio.Common;
using Draverio.Common.UI.Fonts;
using System.Windows;
using System.Windows.Media;
using CodeRes = Draverio.Common.Properties.Resources;

namespace Draverio.View.CodeSys.Drops
{
    public class StartHere : DropBase
    {
        /// <summary> 构造函数 </summary>
        public StartHere() : base()
        {
            // Both states use the same 80x20 rectangle, built as two separate geometry objects.
            geometry_default = new RectangleGeometry(new Rect(0, 0, 80, 20));
            geometry_mouseover = new RectangleGeometry(new Rect(0, 0, 80, 20));
            Width = 80;
            Height = 20;
        }

        /// <summary> 渲染 自身 </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // The font comes from the disabled unit style, the same one the replace target uses.
            FontUnit fu = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
            FormattedText text = new FormattedText(CodeRes.StartHere,
                System.Threading.Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, fu.Typeface, fu.FontSize, fu.Foreground);
            ctx.DrawText(text, new Point(4, 2));
        }
    }
}
