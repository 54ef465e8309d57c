/*
 * Draws a small black glyph that stands for the SFC element type of the enclosing SfcInputButton.
 * When the control loads, it finds that ancestor button and forces a redraw. When it unloads, it
 * drops the reference, so OnRender draws nothing while the control is detached. Every shape is
 * placed as a fraction of ActualWidth and ActualHeight, and each size change triggers a fresh
 * render so the glyph follows the control's size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;

namespace Draverio.View.Programs.SFCs.Inputs
{
    public class SfcInputButtonIcon : Control
    {
        private SfcInputButton parent;

        public SfcInputButtonIcon()
        {
            // The default size is 20 by 24. At that size the horizontal centre line of most glyphs
            // sits at y = 12.
            Width = 20;
            Height = 24;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<SfcInputButton>();
            // OnRender may already have run before the ancestor was known and drawn nothing, so a
            // redraw is requested once the button is found.
            this.InvalidateVisual();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            if (parent == null)
            {
                return;
            }

            Double w = this.ActualWidth;
            Double h = this.ActualHeight;
            var p = new Pen(System.Windows.Media.Brushes.Black, 2);
            var b = System.Windows.Media.Brushes.White;
            // A null UnitType, or any type that has no case below, leaves the control blank.
            switch (parent.UnitType?.E)
            {
                case Draverio.Common.Programs.SFCs.Enum_SfcType.HLine1: // -
                    ctx.DrawLine(p, new Point(0, h / 2), new Point(w, h / 2));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.HLine2: // =
                    ctx.DrawLine(p, new Point(0, h / 2 - 2), new Point(w, h / 2 - 2));
                    ctx.DrawLine(p, new Point(0, h / 2 + 2), new Point(w, h / 2 + 2));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.VLine: // |
                    ctx.DrawLine(p, new Point(w / 2, 0), new Point(w / 2, h));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.Step: // [
                    ctx.DrawLine(p, new Point(w / 2, 0), new Point(w / 2, h));
                    // The white fill covers the middle of the vertical line just drawn, so only
                    // its ends show above and below the box. With w = 20 and h = 24 the box runs
                    // from (3,3) to (20,24).
                    ctx.DrawRectangle(b, p, new Rect(3, 3, w - 3, h - 3));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.Jump: // \
                    // Draws a vertical line from the top to the centre, then a line right to 0.8w,
                    // with a 4-unit arrowhead at its tip. With w = 20 the arrow ends at x = 16 and
                    // its head starts at x = 12.
                    ctx.DrawLine(p, new Point(w / 2, 0), new Point(w / 2, h / 2));
                    ctx.DrawLine(p, new Point(w / 2, h / 2), new Point(w * 0.8, h / 2));
                    ctx.DrawLine(p, new Point(w * 0.8 - 4, h / 2 - 4), new Point(w * 0.8, h / 2));
                    ctx.DrawLine(p, new Point(w * 0.8 - 4, h / 2 + 4), new Point(w * 0.8, h / 2));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.End: // {
                    // The vertical line stops 2 above the centre, where the first of two bars
                    // spanning 0.2w to 0.8w (4 to 16 when w = 20) begins.
                    ctx.DrawLine(p, new Point(w / 2, 0), new Point(w / 2, h / 2 - 2));
                    ctx.DrawLine(p, new Point(w * 0.2, h / 2 - 2), new Point(w * 0.8, h / 2 - 2));
                    ctx.DrawLine(p, new Point(w * 0.2, h / 2 + 2), new Point(w * 0.8, h / 2 + 2));
                    break;
                case Draverio.Common.Programs.SFCs.Enum_SfcType.Tran: // }
                    ctx.DrawLine(p, new Point(w / 2, 0), new Point(w / 2, h));
                    ctx.DrawLine(p, new Point(w * 0.2, h / 2), new Point(w * 0.8, h / 2));
                    break;
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }
    }
}
