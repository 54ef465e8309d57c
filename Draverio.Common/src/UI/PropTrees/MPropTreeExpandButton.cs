/*
 * Draws and handles the small square button that expands or collapses a property tree row. Each
 * render looks up the enclosing MPropTreeItemView and its Core item, and draws only for items
 * whose Type is Children. It picks three brushes from the root's brush list by the current mouse
 * state, falling back to the static defaults. The mouse and load handlers only invalidate the
 * visual so that OnRender re-reads that live state, and releasing the left button also flips the
 * item's IsExpanded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Draverio.Common.UI.PropTrees
{
    /// <summary>
    /// プロパティツリーの展開/縮小ボタン
    /// </summary>
    public class MPropTreeExpandButton : UserControl
    {
        /// <summary>
        /// These static fallbacks are shared by every button, so reassigning one changes the look
        /// of all instances that get no brush from a root for that slot.
        /// </summary>
        public static Brush Background_Default = new SolidColorBrush(Color.FromArgb(255, 224, 224, 224));
        public static Brush Foreground_Default = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 101, 100, 138));

        public static Brush Background_MouseOver = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush Foreground_MouseOver = new SolidColorBrush(Color.FromArgb(255, 96, 96, 96));
        public static Brush BorderBrush_MouseOver = new SolidColorBrush(Color.FromArgb(255, 101, 100, 138));

        public static Brush Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 101, 100, 138));
        public static Brush Foreground_MouseDown = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush BorderBrush_MouseDown = new SolidColorBrush(Color.FromArgb(255, 101, 100, 138));


        public MPropTreeExpandButton()
        {
            this.Width = 16;
            this.Height = 16;
            this.Margin = new Thickness(4, 0, 4, 0);
            this.VerticalAlignment = VerticalAlignment.Center;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.Loaded += this.OnLoaded;
        }

        /// <summary>
        /// Redraws once the control is loaded, so that the ancestor lookup in OnRender runs again
        /// with the control placed under its row view.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var view = this.FindAncestor<MPropTreeItemView>();

            // Without a row view or an item nothing is drawn and the control stays blank, and the
            // same holds for items whose Type is not Children.
            if (view == null) return;

            var core = view.Core;

            if (core == null) return;
            if (core.Type != MPropType.Children) return;

            var root = core.Root;

            // The normal state uses brush slots 15, 16 and 17 for background, stroke and border,
            // and a missing root or a null slot falls back to the matching static brush.
            var brush_bg = ((root == null) ? Background_Default : root.GetBrushListItem(15)) ?? Background_Default;
            var brush_fg = ((root == null) ? Foreground_Default : root.GetBrushListItem(16)) ?? Foreground_Default;
            var brush_bb = ((root == null) ? BorderBrush_Default : root.GetBrushListItem(17)) ?? BorderBrush_Default;

            // Pressed wins over hover: slots 21 to 23 are used while the left button is down over
            // the control, otherwise slots 18 to 20 are used while the mouse is over it.
            if (this.IsMouseOver)
            {
                if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                {
                    brush_bg = ((root == null) ? Background_MouseDown : root.GetBrushListItem(21)) ?? Background_MouseDown;
                    brush_fg = ((root == null) ? Foreground_MouseDown : root.GetBrushListItem(22)) ?? Foreground_MouseDown;
                    brush_bb = ((root == null) ? BorderBrush_MouseDown : root.GetBrushListItem(23)) ?? BorderBrush_MouseDown;
                }
                else
                {
                    brush_bg = ((root == null) ? Background_MouseOver : root.GetBrushListItem(18)) ?? Background_MouseOver;
                    brush_fg = ((root == null) ? Foreground_MouseOver : root.GetBrushListItem(19)) ?? Foreground_MouseOver;
                    brush_bb = ((root == null) ? BorderBrush_MouseOver : root.GetBrushListItem(20)) ?? BorderBrush_MouseOver;
                }
            }

            // At the fixed 16 by 16 size the border covers the whole control, and both strokes are
            // inset by 4, so each runs from 4 to 12 with the vertical one at x = 8.
            ctx.DrawRectangle(brush_bg, new Pen(brush_bb, 2), new Rect(0, 0, this.Width, this.Height));

            ctx.DrawLine(new Pen(brush_fg, 2), new Point(this.Width / 2, 4), new Point(this.Width / 2, this.Height - 4));

            // The vertical stroke is always drawn, and only collapsed items add the horizontal
            // one, so they show a cross.
            if (!core.IsExpanded)
            {
                ctx.DrawLine(new Pen(brush_fg, 2), new Point(4, this.Height / 2), new Point(this.Width - 4, this.Height / 2));
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // A redraw is needed because OnRender reads IsMouseOver and the live button state
            // directly rather than any stored flag.
            this.InvalidateVisual();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.InvalidateVisual();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.InvalidateVisual();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.InvalidateVisual();

            // Releasing the left button over this control toggles expansion, and if the row view
            // or its item is gone the release only redraws.
            var view = this.FindAncestor<MPropTreeItemView>();
            if (view == null) return;

            var core = view.Core;
            if (core == null) return;

            core.IsExpanded = !core.IsExpanded;
        }
    }
}
