using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The middle row of a bool wave: a vertical edge in each pixel column whose slice of the
    /// logical range holds both a low (below 1) and a high value, i.e. where the signal switches.
    /// The top and bottom rows draw the steady low and high levels.
    /// </summary>
    internal class MQuickBoolWaveImageContent : FrameworkElement
    {
        private MQuickBoolWaveBox parent;
        private Rect logicalviewport;
        private double actualwidth;

        public MQuickBoolWaveImageContent()
        {
            Loaded += (s, e) => { parent = this.FindAncestor<MQuickBoolWaveBox>(); InvalidateVisual(); };
            Unloaded += (s, e) => { parent = null; };
        }

        public void UpdateBitmap()
        {
            if (parent == null || parent.IsFreezed || parent.Core == null) return;
            if (parent.Core.IsModified || logicalviewport != parent.LogicalViewport || actualwidth != ActualWidth)
                InvalidateVisual();
        }

        public void UpdateBitmapForce()
        {
            if (parent == null || parent.IsFreezed || parent.Core == null) return;
            InvalidateVisual();
        }

        public void UpdateTransform()
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (parent == null) return;
            MQuickTendencyPath core = parent.Core;
            if (core == null) return;
            logicalviewport = parent.LogicalViewport;
            actualwidth = ActualWidth;
            int sizex = (int)actualwidth + 1;
            var pen = new Pen(core.Foreground ?? Brushes.Black, 1);
            for (int ix = 0; ix < sizex; ix++)
            {
                double x0 = logicalviewport.X + logicalviewport.Width * ix / sizex;
                double x1 = logicalviewport.X + logicalviewport.Width * (ix + 1) / sizex;
                double ymin, ymax;
                if (!core.GetMinAndMax(x0, x1, out ymin, out ymax)) continue;
                if (ymin < 1 && ymax >= 1)
                    ctx.DrawLine(pen, new Point(ix + 0.5, 0), new Point(ix + 0.5, ActualHeight));
            }
        }
    }
}
