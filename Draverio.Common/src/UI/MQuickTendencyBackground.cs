/*
 * Draws the backdrop of the enclosing MQuickTendencyBox: a rounded frame inside the box's padding,
 * dashed grid lines, and axis labels whose values come from the box's LogicalViewport. The control
 * finds its box when loaded and drops it when unloaded, and it draws nothing while no box is
 * attached. A static RenderMethod hook can take over drawing, and when it returns true the default
 * grid is skipped. Loading and size changes both invalidate the visual so the grid follows the
 * box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Collection;

namespace Draverio.Common.UI
{
    public class MQuickTendencyBackground : UserControl
    {
        /// <summary>
        /// These brushes are read from the current global and theme objects each time the property
        /// is read.
        /// </summary>
        static Brush Border_Brush { get { return MUIGlobal.Now.ToolBarForeground; } }
        static Brush Virt_Brush { get { if (Themes.MUITheme.Now?.IsBackgroundDark == true) return Virt_Brush_Dark; else return Virt_Brush_Light; } }
        static Brush Border_Background { get { return MUIGlobal.Now.ToolBarBackground; } }
        static Brush Font_Background { get { return MUIGlobal.Now.ToolBarForeground; } }

        static Brush Virt_Brush_Dark = new SolidColorBrush(new Color() { A = 255, R = 128, G = 128, B = 128 });
        static Brush Virt_Brush_Light = new SolidColorBrush(new Color() { A = 255, R = 160, G = 160, B = 160 });
        /// <summary>
        /// Both pens take their brush when the type is initialized and are frozen in the static
        /// constructor, so they are shared read-only by every instance.
        /// </summary>
        static Pen Border_Pen = new Pen(Border_Brush, 1.5);
        static Pen Virt_Pen = new Pen(Virt_Brush, 0.75) { DashStyle = new DashStyle(new double[] { 4, 4 }, 0.0) };

        static Typeface Font_Typeface = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        static double Font_Size = 9;

        public delegate bool Delegate_RenderMethod(MQuickTendencyBox ui_box, MQuickTendencyBackground ui_bg, DrawingContext ctx);
        /// <summary>
        /// Optional replacement renderer shared by all instances; a true result tells OnRender that
        /// drawing is done, while false or an unset hook falls through to the default grid.
        /// </summary>
        public static Delegate_RenderMethod RenderMethod = null;

        MQuickTendencyBox box = null;

        static MQuickTendencyBackground()
        {
            Virt_Brush_Dark.Freeze();
            Virt_Brush_Light.Freeze();
            Border_Pen.Freeze();
            Virt_Pen.Freeze();
        }
        public MQuickTendencyBackground()
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (box == null) return;
            if (RenderMethod?.Invoke(box, this, ctx) == true) return;
            if (double.IsNaN(box.ActualWidth)) return;
            if (double.IsNaN(box.ActualHeight)) return;
            // Nothing is drawn when the padding leaves no positive width or height inside the box.
            if (box.ActualWidth - box.Padding.Left - box.Padding.Right <= 0) return;
            if (box.ActualHeight - box.Padding.Top - box.Padding.Bottom <= 0) return;
            var clip = box.LogicalViewport;
            {
                Point p0 = new Point(box.Padding.Left, box.Padding.Top);
                Point p1 = new Point(box.ActualWidth - box.Padding.Right, box.ActualHeight - box.Padding.Bottom);
                ctx.DrawRoundedRectangle(Border_Background, Border_Pen, new Rect(p0, p1), 2, 2);
            }
            // Labels sit at the start of each division, so the right edge gets none: with clip X
            // 0, Width 100 and 4 divisions the labels read 0, 25, 50 and 75. A division count of
            // zero skips the loop.
            for (int i = 0; i < box.HorizontalDivision; i++)
            {
                double d = clip.X + clip.Width * i / box.HorizontalDivision;
                // The float tail sets the decimal count, e.g. a tail of 2 builds "{0:f2}" and
                // gives 25.00; a format provider, when set, replaces this text.
                string f = string.Format("{0:f" + box.HorizontalFloatTail.ToString() + "}", d);
                if (box.HorizontalFormatProvider != null) f = box.HorizontalFormatProvider.GetFormat(d);
                var txt = WPFExtends.GetFormattedText(f, Font_Typeface, Font_Size, Font_Background);

                Point p0 = new Point(box.Padding.Left + (box.ActualWidth - box.Padding.Left - box.Padding.Right) * i / box.HorizontalDivision, box.Padding.Top);
                Point p1 = new Point(p0.X, box.ActualHeight - box.Padding.Bottom);
                // The first line is skipped because it would fall on the frame's left edge; each
                // label hangs 2 units below the bottom edge at its line's x.
                if (i > 0) ctx.DrawLine(Virt_Pen, p0, p1);
                p1.Y += 2;
                ctx.DrawText(txt, p1);
            }
            for (int i = 0; i < box.VerticalDivision; i++)
            {
                double d = clip.Y + clip.Height * i / box.VerticalDivision;
                string f = string.Format("{0:f" + box.VerticalFloatTail.ToString() + "}", d);
                if (box.VerticalFormatProvider != null) f = box.VerticalFormatProvider.GetFormat(d);
                var txt = WPFExtends.GetFormattedText(f, Font_Typeface, Font_Size, Font_Background);

                // Rows are counted up from the bottom, so i = 0 lands on the bottom edge and the
                // value grows upward with i.
                Point p0 = new Point(box.Padding.Left, box.Padding.Top + (box.ActualHeight - box.Padding.Top - box.Padding.Bottom) * (box.VerticalDivision - i) / box.VerticalDivision);
                Point p1 = new Point(box.ActualWidth - box.Padding.Right, p0.Y);
                if (i > 0)
                    ctx.DrawLine(Virt_Pen, p0, p1);
                // The label sits left of the frame with a 4-unit gap, and its bottom edge rests on
                // the grid line.
                p0.X -= txt.Width + 4;
                p0.Y -= txt.Height;
                ctx.DrawText(txt, p0);
            }
        }
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The box is looked up among this control's ancestors, then a redraw is requested once
            // it is known.
            box = this.FindAncestor<MQuickTendencyBox>();
            this.InvalidateVisual();
        }
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // With no box, OnRender returns early until the next load.
            box = null;
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Grid positions depend on the rendered size, so any resize forces a new OnRender.
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }
    }
}
