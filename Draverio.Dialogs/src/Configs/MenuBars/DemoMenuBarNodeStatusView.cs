/*
 * Draws a fixed preview diagram chosen by two enum dependency properties. E picks the main case in
 * OnRender. Only when E is One does EParent choose between a large-button and a small-button
 * drawing; any other EParent draws nothing and shows no title. Changing either property
 * invalidates the visual, so WPF calls OnRender again. Each case sets a title string from the
 * shared resources and draws filled shapes at hard-coded coordinates below it; the title is drawn
 * last, at the top left.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public class DemoMenuBarNodeStatusView : Control
    {
        public DemoMenuBarNodeStatusView()
        {
            // Requests a render pass so the drawing for the default E and EParent values appears
            // once the control is laid out.
            this.InvalidateVisual();
        }

        // ------------------------------------------------------------------------

        public Enum_DemoMenuBarTreeStatus E
        {
            get { return (Enum_DemoMenuBarTreeStatus)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        /// <summary>
        /// Defaults to One, so a view with no binding falls into the EParent branch of OnRender.
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register(
            "E", typeof(Enum_DemoMenuBarTreeStatus), typeof(DemoMenuBarNodeStatusView),
            new PropertyMetadata(Enum_DemoMenuBarTreeStatus.One, OnPropertyChanged_E));
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the instance hook so subclasses can override
            // OnEChanged; the pattern check ignores any other owner type.
            if (d is DemoMenuBarNodeStatusView v) v.OnEChanged(e);
        }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            // Without this the cached drawing would keep showing the previous case, since OnRender
            // only runs when WPF re-renders.
            this.InvalidateVisual();
        }

        // ------------------------------------------------------------------------

        public Enum_DemoMenuBarTreeStatus EParent
        {
            get { return (Enum_DemoMenuBarTreeStatus)GetValue(EParentProperty); }
            set { SetValue(EParentProperty, value); }
        }
        /// <summary>
        /// Read only when E is One. Its default, One, matches neither inner case, so a view with
        /// default values draws nothing and has no title.
        /// </summary>
        public static readonly DependencyProperty EParentProperty = DependencyProperty.Register(
            "EParent", typeof(Enum_DemoMenuBarTreeStatus), typeof(DemoMenuBarNodeStatusView),
            new PropertyMetadata(Enum_DemoMenuBarTreeStatus.One, OnPropertyChanged_EParent));
        private static void OnPropertyChanged_EParent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarNodeStatusView v) v.OnEParentChanged(e);
        }
        protected virtual void OnEParentChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        // ------------------------------------------------------------------------

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // An empty title tells the final step to skip the text. It stays empty for E values
            // not matched below and for the One case whose EParent is neither Group nor Vertical.
            string title = string.Empty;
            // Brushes and pen are built anew on every render; the highlight brush fills the
            // emphasised shapes and the default brush fills the rest.
            Brush brushHighlight = new SolidColorBrush(Color.FromArgb(255, 232, 66, 58));
            Brush brushDefault = new SolidColorBrush(Color.FromArgb(255, 138, 163, 177));
            Pen penDefault = new Pen(brushDefault, 2);

            switch (this.E)
            {
                case Enum_DemoMenuBarTreeStatus.One:
                    {
                        switch (this.EParent)
                        {
                            case Enum_DemoMenuBarTreeStatus.Group:
                                title = Common.Properties.Resources.MenuBar_LargeButton;
                                // Large-button preview: a 72x72 highlighted square with a 72x24
                                // bar 8 units below it (32+72=104, and the bar starts at 112).
                                ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 32.0d, 72.0d, 72.0d));
                                ctx.DrawRectangle(brushDefault, null, new Rect(24d, 112.0d, 72.0d, 24.0d));
                                break;
                            case Enum_DemoMenuBarTreeStatus.Vertical:
                                title = Common.Properties.Resources.MenuBar_SmallButton;
                                // Small-button preview: a 24x24 highlighted square with a 100-wide
                                // bar 8 units to its right (24+24=48, and the bar starts at 56).
                                ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 32.0d, 24.0d, 24.0d));
                                ctx.DrawRectangle(brushDefault, null, new Rect(56d, 32.0d, 100.0d, 24.0d));
                                break;
                        }
                    }
                    break;
                case Enum_DemoMenuBarTreeStatus.ContextMenu:
                    {
                        title = Common.Properties.Resources.MenuBar_SubMenu;
                        for (int i = 0; i < 3; i++)
                        {
                            // Rows land at y = 32, 64 and 96 for i = 0, 1 and 2, each 24 high with
                            // an 8-unit gap; the extra bar at x 48, y 160 is indented 24 units.
                            ctx.DrawRectangle(brushDefault, null, new Rect(24d, (32.0d * (i + 1.0d)), 100.0d, 24.0d));
                        }
                        ctx.DrawRectangle(brushDefault, null, new Rect(48d, 160.0d, 100.0d, 24.0d));
                    }
                    break;
                case Enum_DemoMenuBarTreeStatus.Group:
                    {
                        title = Common.Properties.Resources.MenuBar_ButtonGroup;
                        // Outlined 200x100 frame. The filled rounded footer at y 108 is overdrawn
                        // by a square-cornered strip 12 high, so only the footer's bottom corners
                        // stay rounded.
                        ctx.DrawRoundedRectangle(null, penDefault, new Rect(24d, 32d, 200d, 100d), 4d, 4d);
                        ctx.DrawRoundedRectangle(brushDefault, null, new Rect(24d, 108d, 200d, 24d), 4d, 4d);
                        ctx.DrawRectangle(brushDefault, null, new Rect(24d, 108d, 200d, 12d));
                        // Inside the frame: two 40x40 highlighted squares with 16-high bars under
                        // them, and three 80-wide bars stacked to their right at x 128.
                        ctx.DrawRectangle(brushHighlight, null, new Rect(32d, 40d, 40d, 40d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(80d, 40d, 40d, 40d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(32d, 88d, 40d, 16d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(80d, 88d, 40d, 16d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(128d, 40d, 80d, 16d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(128d, 64d, 80d, 16d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(128d, 88d, 80d, 16d));
                    }
                    break;
                case Enum_DemoMenuBarTreeStatus.Vertical:
                    {
                        title = Common.Properties.Resources.MenuBar_ButtonTable;
                        // Three highlighted 24x24 squares at y 32, 64 and 96, each paired with a
                        // 100-wide bar starting at x 56.
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 32d, 24d, 24d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 64d, 24d, 24d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 96d, 24d, 24d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(56d, 32d, 100d, 24d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(56d, 64d, 100d, 24d));
                        ctx.DrawRectangle(brushDefault, null, new Rect(56d, 96d, 100d, 24d));
                    }
                    break;
                case Enum_DemoMenuBarTreeStatus.Top:
                    {
                        title = Common.Properties.Resources.MenuBar_MenuGroup;
                        // An 80-wide highlighted header bar followed by three full-width rows 16
                        // high, spaced 24 apart.
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 32d, 80d, 24d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 64d, 200d, 16d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 88d, 200d, 16d));
                        ctx.DrawRectangle(brushHighlight, null, new Rect(24d, 112d, 200d, 16d));
                    }
                    break;
            }

            if (!string.IsNullOrEmpty(title))
            {
                // Drawn after the shapes at (24, 4), above the first shapes at y 32, in size 20
                // black with the default font family and the current UI culture.
                FormattedText text = new FormattedText(
                    title,
                    System.Threading.Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                    20, Brushes.Black
                    );
                ctx.DrawText(text, new Point(24, 4));
            }
        }
    }
}
