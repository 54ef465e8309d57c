/*
 * The base for the title-bar glyphs: subclasses add figures in _DrawGeometry, and this class fills
 * them with the Foreground of the enclosing TopRightButton, which is found on Loaded and dropped
 * on Unloaded. Nothing is drawn until that button is found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public class TopRightIcon : UserControl
    {
        #region protected

        protected TopRightButton button;

        #endregion

        #region constructor

        public TopRightIcon()
        {
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;

            // Sets the default 12 by 12 box, which subclasses read back as ActualWidth and
            // ActualHeight.
            this.Width = 12;
            this.Height = 12;
        }

        #endregion

        #region protected method

        protected virtual void _DrawGeometry(StreamGeometryContext gtx)
        {
        }

        #endregion

        #region event handler

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.button = this.FindAncestor<TopRightButton>();
            // Forces a render now that the brush source exists, since OnRender returned early
            // before it was found.
            this.InvalidateVisual();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.button = null;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            if (this.button == null) { return; }

            Brush brush = this.button.Foreground;
            // The geometry is rebuilt on every render so it always follows the current size; with
            // no pen, only the fill is drawn.
            StreamGeometry modifiedgeometry = new StreamGeometry();

            using (StreamGeometryContext gtx = modifiedgeometry.Open())
            {
                this._DrawGeometry(gtx);
            }

            ctx.DrawGeometry(brush, null, modifiedgeometry);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }

        #endregion
    }

    #endregion
}
