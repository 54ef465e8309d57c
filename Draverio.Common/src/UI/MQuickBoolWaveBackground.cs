/*
 * Paints the plot frame and horizontal axis for the enclosing MQuickBoolWaveBox: a filled rounded
 * rectangle inside the box's Padding, dashed vertical grid lines, and one label per division along
 * the bottom edge. Geometry, viewport and label settings are read from the box at render time, so
 * after any change the box only needs to call InvalidateVisual. The box reference is looked up on
 * Loaded and dropped on Unloaded, and until it is found OnRender draws nothing of its own.
 */
using Draverio.Common.UI.Themes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    internal class MQuickBoolWaveBackground : UserControl
    {
        /// <summary>
        /// Built once, when the type is first used, so it keeps the grey that Virt_Brush picks for
        /// the theme of that moment. Dashes and gaps are 4 units each.
        /// </summary>
        private static readonly Pen Virt_Pen = new Pen(Virt_Brush, 0.75) { DashStyle = new DashStyle(new double[] { 4, 4 }, 0) };
        private static readonly Typeface Font_Typeface = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        static readonly double Font_Size = 9d;
        private MQuickBoolWaveBox box;
        private MQuickBoolWaveImage image;
        private static Brush Border_Brush => MUIGlobal.Now.ToolBarForeground;
        private static Brush Virt_Brush => MUITheme.Now?.IsBackgroundDark ?? false ? new SolidColorBrush(new Color() { A = 255, R = 128, G = 128, B = 128 }) : new SolidColorBrush(new Color() { A = 255, R = 160, G = 160, B = 160 });
        private static Brush Border_Background => MUIGlobal.Now.ToolBarBackground;
        private static Brush Font_Background => MUIGlobal.Now.ToolBarForeground;
        private static Pen Border_Pen => new Pen(Border_Brush, 1.5);

        public MQuickBoolWaveBackground()
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // Rendering needs a resolved box and a plot area of positive width and height, meaning
            // the box size minus its padding on both sides; otherwise only the base rendering
            // happens.
            if (box == null) { return; }
            if (double.IsNaN(box.ActualWidth) == true) { return; }
            if (double.IsNaN(box.ActualHeight) == true) { return; }
            if (box.ActualWidth - box.Padding.Left - box.Padding.Right <= 0d) { return; }
            if (box.ActualHeight - box.Padding.Top - box.Padding.Bottom <= 0d) { return; }
            var viewport = box.LogicalViewport;
            var p0 = new Point(box.Padding.Left, box.Padding.Top);
            var p1 = new Point(box.ActualWidth - box.Padding.Right, box.ActualHeight - box.Padding.Bottom);
            // The frame is filled with the toolbar background and outlined with the same dashed
            // pen as the grid lines, with 2-unit rounded corners.
            ctx.DrawRoundedRectangle(Border_Background, Virt_Pen, new Rect(p0, p1), 2d, 2d);
            {
                for (var i = 0; i < box.HorizontalDivision; i++)
                {
                    // Each label shows the logical X at the left edge of division i. With viewport
                    // (0, 0, 100, 1) and 10 divisions the labels read 0, 10, ..., 90, and the
                    // right-edge value 100 gets none. A HorizontalDivision of zero or less draws
                    // no lines and no labels.
                    var tag = viewport.X + viewport.Width * i / box.HorizontalDivision;
                    // HorizontalFloatTail sets the number of decimal places, so 2 prints 10.00 and
                    // 0 prints 10. A format provider, when set, replaces this text.
                    var text = string.Format("{0:f" + box.HorizontalFloatTail.ToString() + "}", tag);
                    if (box.HorizontalFormatProvider != null) { text = box.HorizontalFormatProvider.GetFormat(tag); }
                    var format = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Font_Typeface, Font_Size, Font_Background);
                    p0 = new Point(box.Padding.Left + (box.ActualWidth - box.Padding.Left - box.Padding.Right) * i / box.HorizontalDivision, box.Padding.Top);
                    p1 = new Point(p0.X, box.ActualHeight - box.Padding.Bottom);
                    // The first division sits on the left border the rectangle already drew, so
                    // its line is skipped.
                    if (i > 0) { ctx.DrawLine(Virt_Pen, p0, p1); }
                    // The label's top-left corner goes 2 units below the plot area, inside the
                    // bottom padding.
                    p1.Y += 2d;
                    ctx.DrawText(format, p1);
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The box is found after loading because the control is not yet in the tree during
            // construction. The redraw then picks up the box's current settings.
            box = this.FindAncestor<MQuickBoolWaveBox>();
            InvalidateVisual();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            box = null;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }
    }
}
