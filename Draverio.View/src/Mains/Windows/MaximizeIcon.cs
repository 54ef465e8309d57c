/*
 * Draws a window-frame glyph as two nested rectangles; with StreamGeometry's default even-odd fill
 * the inner one is cut out, leaving a border whose top band is thicker than its other sides.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public class MaximizeIcon : TopRightIcon
    {
        protected override void _DrawGeometry(StreamGeometryContext gtx)
        {
            base._DrawGeometry(gtx);

            double size_width = this.ActualWidth;
            double size_height = this.ActualHeight;
            double sizerate_0 = 1;
            double sizerate_1 = 3;

            // At 12 by 12 the outer square spans 0 to 12 and the inner hole spans (1,3) to
            // (11,11), so the frame is 1 unit on the sides and bottom and 3 at the top.
            gtx.BeginFigure(new Point(0, 0), isFilled: true, isClosed: true);
            gtx.LineTo(new Point(0, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width, 0), isStroked: true, isSmoothJoin: true);

            gtx.BeginFigure(new Point(sizerate_0, sizerate_1), isFilled: true, isClosed: true);
            gtx.LineTo(new Point(sizerate_0, size_height - sizerate_0), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width - sizerate_0, size_height - sizerate_0), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width - sizerate_0, sizerate_1), isStroked: true, isSmoothJoin: true);
        }
    }

    #endregion
}
