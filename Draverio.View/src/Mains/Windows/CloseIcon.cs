/*
 * Fills a 12-vertex closed polygon tracing an X across the icon's whole box, sized from the
 * current ActualWidth and ActualHeight each time TopRightIcon renders it.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public class CloseIcon : TopRightIcon
    {
        protected override void _DrawGeometry(StreamGeometryContext gtx)
        {
            base._DrawGeometry(gtx);

            double size_width = this.ActualWidth;
            double size_height = this.ActualHeight;
            // This is the arm width where the arms meet the box edges, and the four inner vertices
            // sit half of it from the centre.
            double sizerate = 3;

            // For the default 12 by 12 box the vertices run (0,0), (3,0), (6,4.5), (9,0), (12,0),
            // (7.5,6), (12,12), (9,12), (6,7.5), (3,12), (0,12), (4.5,6), and isClosed joins the
            // last back to the first.
            gtx.BeginFigure(new Point(0, 0), isFilled: true, isClosed: true);
            gtx.LineTo(new Point(sizerate, 0), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width / 2, (size_height - sizerate) / 2), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width - sizerate, 0), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width, 0), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point((size_width + sizerate) / 2, size_height / 2), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width - sizerate, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(size_width / 2, (size_height + sizerate) / 2), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(sizerate, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point(0, size_height), isStroked: true, isSmoothJoin: true);
            gtx.LineTo(new Point((size_width - sizerate) / 2, size_height / 2), isStroked: true, isSmoothJoin: true);
        }
    }

    #endregion
}
