/*
 * Drives the button: it works out a visual Status from enabled state, keyboard focus and mouse
 * position, and opens a submenu for nodes with children. Arrow keys are passed to the tree node
 * for focus movement, and the remove button takes the node out of the tree. Update is called from
 * the mouse, focus, enabled and tree handlers. Execute relies on the Status it leaves to tell
 * whether the lower half of a split button was hit. ApplyColor and ApplyConfig write theme colours
 * and fonts into the shared static brushes, so they affect every button at once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public partial class DemoMenuBarButton : UserControl
    {
        #region 構築

        /// 構築
        public DemoMenuBarButton()
        {
            InitializeComponent();
        }

        #endregion

        #region メソッド

        /// 色確定
        public static void ApplyColor()
        {
            // Each colour is taken only if the resource exists and is a SolidColorBrush. A missing
            // or differently typed entry becomes null and leaves that static brush unchanged.
            SolidColorBrush p0, p1, p2, p3, p4, p5;
            p0 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Normal]?.Brush as SolidColorBrush;
            p1 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Active]?.Brush as SolidColorBrush;
            p2 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.MouseOver]?.Brush as SolidColorBrush;
            p3 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Shine]?.Brush as SolidColorBrush;
            p4 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.MouseDown]?.Brush as SolidColorBrush;
            // All five stops must be present. Their offsets match the default
            // BorderBrush_MouseOver, so the theme recolours the gradient without changing its
            // shape.
            if (p0 != null && p1 != null && p2 != null && p3 != null && p4 != null)
            {
                LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(p0.Color, 0.0),
                    new GradientStop(p1.Color, 0.25),
                    new GradientStop(p2.Color, 0.50),
                    new GradientStop(p3.Color, 0.75),
                    new GradientStop(p4.Color, 1.0),
                });
                brush.StartPoint = new Point(0.0, 0.0);
                brush.EndPoint = new Point(0.0, 1.0);
                BorderBrush_MouseOver = brush;
            }
            p0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Normal]?.Brush as SolidColorBrush;
            p1 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Active]?.Brush as SolidColorBrush;
            p2 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.MouseOver]?.Brush as SolidColorBrush;
            p3 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Shine]?.Brush as SolidColorBrush;
            // Four colours with two stops at 0.35, the same hard step as the default
            // Background_MouseOver.
            if (p0 != null && p1 != null && p2 != null && p3 != null)
            {
                LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(p0.Color, 0.0),
                    new GradientStop(p1.Color, 0.35),
                    new GradientStop(p2.Color, 0.35),
                    new GradientStop(p3.Color, 1.0),
                });
                brush.StartPoint = new Point(0.0, 0.0);
                brush.EndPoint = new Point(0.0, 1.0);
                Background_MouseOver = brush;
            }
            // Only the Normal colour is read. Its alpha is discarded and replaced by 0xFF at the
            // top and 0x00 at the bottom, keeping the default fade.
            p0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseDown, Enum_ColorStatus.Normal]?.Brush as SolidColorBrush;
            if (p0 != null)
            {
                LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Color.FromArgb(0xFF, p0.Color.R, p0.Color.G, p0.Color.B), 0.0),
                    new GradientStop(Color.FromArgb(0x00, p0.Color.R, p0.Color.G, p0.Color.B), 1.0),
                });
                brush.StartPoint = new Point(0.0, 0.0);
                brush.EndPoint = new Point(0.0, 1.0);
                BorderBrush_MouseDown = brush;
            }
            p0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Normal]?.Brush as SolidColorBrush;
            p1 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Active]?.Brush as SolidColorBrush;
            p2 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.MouseOver]?.Brush as SolidColorBrush;
            p3 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Shine]?.Brush as SolidColorBrush;
            p4 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.MouseDown]?.Brush as SolidColorBrush;
            p5 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Selected]?.Brush as SolidColorBrush;
            // Six colours, and the only place p5 (Selected) is used. The offsets match the default
            // Background_MouseDown.
            if (p0 != null && p1 != null && p2 != null && p3 != null && p4 != null && p5 != null)
            {
                LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(p0.Color, 0.0),
                    new GradientStop(p1.Color, 0.08),
                    new GradientStop(p2.Color, 0.15),
                    new GradientStop(p3.Color, 0.35),
                    new GradientStop(p4.Color, 0.35),
                    new GradientStop(p5.Color, 1.0),
                });
                brush.StartPoint = new Point(0.0, 0.0);
                brush.EndPoint = new Point(0.0, 1.0);
                Background_MouseDown = brush;
            }
        }

        /// 状態更新
        public void Update()
        {
            // Without a node there is nothing to lay out, and Status keeps its current value.
            if (Tree == null) return;
            bool hassub = Tree.Children.Count() > 0;
            // Hidden rather than Collapsed keeps the arrow's layout space, so the button's size
            // does not change with its children.
            UI_Arrow.Visibility = hassub ? Visibility.Visible : Visibility.Hidden;
            // With children, BD_0 and BD_0_In cover only the first row and BD_1 and BD_1_In the
            // second, making two hit areas. Without children, BD_0 spans both rows.
            Grid.SetRowSpan(BD_0, hassub ? 1 : 2);
            Grid.SetRowSpan(BD_0_In, hassub ? 1 : 2);
            // Priority is Disabled, then MainFocus, then mouse states. Example: a disabled button
            // with keyboard focus reports Disabled.
            if (!IsEnabled)
            {
                Status = Enum_DemoMenuBarButtonStatus.Disabled;
                return;
            }
            if (IsKeyboardFocusWithin)
            {
                Status = Enum_DemoMenuBarButtonStatus.MainFocus;
                return;
            }
            // The button state is read from the mouse device at call time, not from event args. A
            // call from button-down therefore gives a MouseDown status, and one from button-up
            // gives a MouseOver status.
            bool pressed = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed;
            if (hassub)
            {
                // The upper half gives the Top statuses. The lower half gives the Bottom statuses,
                // which Execute treats as a submenu request.
                if (BD_0.IsMouseOver || BD_0_In.IsMouseOver)
                {
                    Status = pressed ? Enum_DemoMenuBarButtonStatus.MouseDownTop : Enum_DemoMenuBarButtonStatus.MouseOverTop;
                    return;
                }
                if (BD_1.IsMouseOver || BD_1_In.IsMouseOver)
                {
                    Status = pressed ? Enum_DemoMenuBarButtonStatus.MouseDownBottom : Enum_DemoMenuBarButtonStatus.MouseOverBottom;
                    return;
                }
                // With children but the pointer over neither half, Status is Default even while
                // the control as a whole has the mouse.
                Status = Enum_DemoMenuBarButtonStatus.Default;
                return;
            }
            // Without children the whole control is a single hit area.
            if (IsMouseOver)
            {
                Status = pressed ? Enum_DemoMenuBarButtonStatus.MouseDown : Enum_DemoMenuBarButtonStatus.MouseOver;
                return;
            }
            Status = Enum_DemoMenuBarButtonStatus.Default;
        }

        /// アイコン再読込
        public void ReloadIcon()
        {
            // Resolves the command as OnCommandChanged does. Unlike it, Icon becomes null when
            // there is no command or no IMCommand is found, and GetIcon is called whether or not
            // irc.Icon is set.
            IMCommand irc = null;
            if (Command is IMCommand)
            {
                irc = (IMCommand)Command;
            }
            else if (Command != null)
            {
                irc = MCommand.Get(Command);
            }
            Icon = irc != null ? irc.GetIcon() : null;
        }

        /// 実行
        public void Execute(bool bykeyboard = false)
        {
            // For a node without children this method does nothing.
            if (Tree != null && Tree.Children.Count() > 0)
            {
                // Enter opens the submenu from either half. A mouse press opens it only from the
                // lower half, as recorded by the Update that OnMouseLeftButtonDown runs just
                // before.
                if (bykeyboard
                 || Status == Enum_DemoMenuBarButtonStatus.MouseOverBottom
                 || Status == Enum_DemoMenuBarButtonStatus.MouseDownBottom)
                {
                    // The ancestor is looked up now on the UI thread. If there is none, the
                    // delayed call does nothing.
                    DemoMenuBarSuit mbs = WPFExtends.FindAncestor<DemoMenuBarSuit>(this);
                    // The 200 ms wait runs on a background thread so the UI stays responsive. The
                    // call then returns to the UI thread through Dispatcher.Invoke, and Tree is
                    // read at that point, not when the click happened.
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(200);
                        Dispatcher.Invoke(new Action(() =>
                        {
                            mbs?.OpenSubmenu(Tree, this);
                        }));
                    });
                }
            }
        }

        /// 設定確定
        public void ApplyConfig()
        {
            // The Normal font is applied in full to UI_Header. Its Foreground goes into the shared
            // static field, so it reaches every button.
            FontUnit font = App.FS[Enum_FontUsage.MenuBar, Enum_FontStatus.Normal];
            if (font != null)
            {
                font.Apply(UI_Header, Enum_ApplyAttribute.All);
                Foreground_Default = font.Foreground;
            }
            // The MouseOver and MouseDown fonts contribute only their foreground. A missing font
            // keeps the previous brush.
            font = App.FS[Enum_FontUsage.MenuBar, Enum_FontStatus.MouseOver];
            if (font != null)
            {
                Foreground_MouseOver = font.Foreground;
            }
            font = App.FS[Enum_FontUsage.MenuBar, Enum_FontStatus.MouseDown];
            if (font != null)
            {
                Foreground_MouseDown = font.Foreground;
            }
            // Reloads the icon from the current command, then forces UI_Arrow to render again.
            ReloadIcon();
            UI_Arrow.InvalidateVisual();
        }

        #endregion

        #region イベント

        private void UI_MouseEnterOrLeave(object sender, MouseEventArgs e)
        {
            // Enter and leave on the sender only refresh Status.
            Update();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Update must run before Execute so Status already holds MouseDownTop or
            // MouseDownBottom when Execute checks it.
            Update();
            Execute(false);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // On release the button reads as up, so Status falls back to a MouseOver or Default
            // status.
            Update();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus changes matter because MainFocus outranks every mouse status in Update.
            Update();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Update();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Arrow keys are marked handled so they go no further, and focus movement is left to
            // the tree node. Nothing happens when Tree is null. Other keys pass through untouched.
            switch (e.Key)
            {
                case Key.Left:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveLeft(0);
                    break;
                case Key.Right:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveRight(0);
                    break;
                case Key.Up:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveUp(0);
                    break;
                case Key.Down:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveDown(0);
                    break;
                case Key.Enter:
                    e.Handled = true;
                    // Enter counts as keyboard execution, so any node with children opens its
                    // submenu.
                    Execute(true);
                    break;
            }
        }

        private void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            // Each CanExecuteChanged signal re-enables the button without calling CanExecute.
            IsEnabled = true;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsEnabled and IsMouseOver change without a dedicated handler here, so Update runs on
            // them. IsMouseOver covers the whole control, while UI_MouseEnterOrLeave handles the
            // inner halves.
            if (e.Property == IsEnabledProperty || e.Property == IsMouseOverProperty)
            {
                Update();
            }
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            // Example: root → A → B, with this button showing B. B is removed from A, and A is now
            // empty, so A is removed from root. Root has no Parent, so the walk stops and root
            // itself stays. A node without a parent is never removed.
            DemoMenuBarTree node = Tree;
            DemoMenuBarTree parent = node?.Parent;
            if (node == null) return;
            if (parent == null) return;
            parent.Remove(node);
            // Empty ancestors are pruned upward until one still has children or the top is
            // reached.
            while (parent != null && parent.Count == 0)
            {
                node = parent;
                parent = parent.Parent;
                if (parent == null) break;
                parent.Remove(node);
            }
        }

        #endregion
    }
}
