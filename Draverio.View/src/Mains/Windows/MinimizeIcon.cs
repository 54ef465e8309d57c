/*
 * Draws a solid bar 3 units tall along the bottom edge across the full width; at 12 by 12 it
 * covers y from 9 to 12.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public class MinimizeIcon : TopRightIcon
    {
        protected override void _DrawGeometry(StreamGeometryContext gtx)
        {
            base._DrawGeometry(gtx);

            double size_width = this.ActualWidth;
            double size_height = this.ActualHeight;
            double sizerate_1 = 3;

            gtx.BeginFigure(new Point(size_width, size_height), isFilled: true, isClosed: true);
            gtx.LineTo(new Point(size_width, size_height - sizerate_1), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(0, size_height - sizerate_1), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(0, size_height), isStroked: true, isSmoothJoin: true);
        }
    }

    #endregion
}
