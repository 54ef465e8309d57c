/*
 * Code-behind for a split menu bar button bound to a DemoMenuBarTree node. Setting Tree registers
 * this control as the node's View, subscribes to its events and copies Name and Command into
 * Header and Command; Command in turn supplies Icon and a tooltip. Update derives Status from
 * enablement, keyboard focus, children and the pointer, and OnStatusChanged repaints the BD_0 and
 * BD_1 element groups from shared brushes on DemoMenuBarButton. For nodes with children, a release
 * on the right side or Enter opens a submenu through the enclosing DemoMenuBarSuit.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public partial class DemoMenuBarSmallButton : System.Windows.Controls.UserControl
    {
        public DemoMenuBarSmallButton()
        {
            // Must run first so the named elements used by Update and OnStatusChanged exist.
            InitializeComponent();
        }

        // ------------------------------------------------------------------------

        public DemoMenuBarTree Tree
        {
            get { return (DemoMenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        /// <summary>
        /// Defaults to null. The change callback does all the wiring, so assigning the same node
        /// again raises no callback and changes nothing.
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(DemoMenuBarTree), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Tree));
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnTreeChanged(e);
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old node is detached first so it no longer points at this view and its events
            // stop reaching a control now bound to another node.
            if (e.OldValue is DemoMenuBarTree)
            {
                DemoMenuBarTree old = (DemoMenuBarTree)e.OldValue;
                old.View = null;
                old.Changed -= OnTreeNodeChanged;
                old.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is DemoMenuBarTree)
            {
                DemoMenuBarTree neo = (DemoMenuBarTree)e.NewValue;
                neo.View = this;
                neo.Changed += OnTreeNodeChanged;
                neo.PropertyChanged += OnTreeNodePropertyChanged;
                // Header and Command are copied here once and then kept in step by
                // OnTreeNodePropertyChanged; setting Tree to null leaves the last values in place.
                this.Header = neo.Name;
                this.Command = neo.Command;
            }
            // Runs even when the new value is null, in which case Update returns at once.
            this.Update();
        }
        private void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields the plain strings "Name" and "Command"; changes to any other property
            // are ignored.
            switch (e.PropertyName)
            {
                case nameof(Tree.Name):
                    this.Header = this.Tree.Name;
                    break;
                case nameof(Tree.Command):
                    this.Command = this.Tree.Command;
                    break;
            }
        }
        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
        {
        }

        // ------------------------------------------------------------------------

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Command));
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnCommandChanged(e);
        }
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // Re-enables the control on every command change; if that flips IsEnabled,
            // OnPropertyChanged runs Update and Status leaves Disabled.
            this.IsEnabled = true;
            if (e.OldValue is ICommand)
            {
                ICommand old = (ICommand)e.OldValue;
            }
            if (e.NewValue is ICommand)
            {
                ICommand neo = (e.NewValue as ICommand);

                // A command that is not already an IMCommand is looked up through MCommand.Get; if
                // no wrapper is found, Icon and ToolTip keep their previous values.
                IMCommand mcmd = null;
                if (neo is IMCommand) mcmd = (IMCommand)neo;
                else if (neo != null) mcmd = MCommand.Get(neo);
                if (mcmd != null)
                {
                    // Icon is replaced only when the wrapper has one, so a command without an icon
                    // leaves the old image; ReloadIcon clears it instead.
                    if (mcmd.Icon != null) this.Icon = mcmd.GetIcon();
                    this.ToolTip = new MUICommandToolTip() { DataContext = mcmd };
                }
            }
        }

        // ------------------------------------------------------------------------

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(ImageSource), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Icon));
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnIconChanged(e);
        }
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) { }

        // ------------------------------------------------------------------------

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Header));
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnHeaderChanged(e);
        }
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        // ------------------------------------------------------------------------

        public Enum_MenuBarSmallButtonStatus Status
        {
            get { return (Enum_MenuBarSmallButtonStatus)GetValue(StatusProperty); }
            protected set { SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// The setter is protected and Update is what writes Status; each actual change of value
        /// runs OnStatusChanged.
        /// </summary>
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
            "Status", typeof(Enum_MenuBarSmallButtonStatus), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(Enum_MenuBarSmallButtonStatus.Default, OnPropertyChanged_Status));
        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnStatusChanged(e);
        }
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // The toggle border colours are reset whatever the Status.
            this.BD_ToggleDown.BorderBrush = DemoMenuBarButton.BorderBrush_ToggleDown;
            this.BD_ToggleDown.Background = DemoMenuBarButton.Background_ToggleDown;
            // The first switch paints the BD_0 group. Left, unsided and focus states get full
            // hover or pressed colours; right-side states keep the hover border and inner light
            // over a transparent fill.
            switch (this.Status)
            {
                case Enum_MenuBarSmallButtonStatus.MouseOver:
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft:
                case Enum_MenuBarSmallButtonStatus.MainFocus:
                    this.BD_0.BorderBrush = DemoMenuBarButton.BorderBrush_MouseOver;
                    this.BD_0.Background = DemoMenuBarButton.Background_MouseOver;
                    this.BD_0_In.BorderBrush = Brushes.White;
                    this.BD_0_In.Background = DemoMenuBarButton.Light_MouseOver;
                    this.TB_0.Foreground = DemoMenuBarButton.Foreground_MouseOver;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseDown:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft:
                    this.BD_0.BorderBrush = DemoMenuBarButton.BorderBrush_MouseDown;
                    this.BD_0.Background = DemoMenuBarButton.Background_MouseDown;
                    this.BD_0_In.BorderBrush = null;
                    this.BD_0_In.Background = DemoMenuBarButton.Light_MouseDown;
                    this.TB_0.Foreground = DemoMenuBarButton.Foreground_MouseDown;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseOverRight:
                case Enum_MenuBarSmallButtonStatus.MouseDownRight:
                    this.BD_0.BorderBrush = DemoMenuBarButton.BorderBrush_MouseOver;
                    this.BD_0.Background = Brushes.Transparent;
                    this.BD_0_In.BorderBrush = Brushes.White;
                    this.BD_0_In.Background = DemoMenuBarButton.Light_MouseOver;
                    this.TB_0.Foreground = DemoMenuBarButton.Foreground_MouseOver;
                    break;
                default:
                    this.BD_0.BorderBrush = null;
                    this.BD_0.Background = Brushes.Transparent;
                    this.BD_0_In.BorderBrush = null;
                    this.BD_0_In.Background = null;
                    this.TB_0.Foreground = DemoMenuBarButton.Foreground_Default;
                    break;
            }
            // The second switch mirrors the first for the BD_1 group: full colours for its own
            // Right states and outline only for Left states. Everything else clears it, including
            // MainFocus and the unsided MouseOver and MouseDown.
            switch (this.Status)
            {
                case Enum_MenuBarSmallButtonStatus.MouseOverRight:
                    this.BD_1.BorderBrush = DemoMenuBarButton.BorderBrush_MouseOver;
                    this.BD_1.Background = DemoMenuBarButton.Background_MouseOver;
                    this.BD_1_In.BorderBrush = Brushes.White;
                    this.BD_1_In.Background = DemoMenuBarButton.Light_MouseOver;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseDownRight:
                    this.BD_1.BorderBrush = DemoMenuBarButton.BorderBrush_MouseDown;
                    this.BD_1.Background = DemoMenuBarButton.Background_MouseDown;
                    this.BD_1_In.BorderBrush = null;
                    this.BD_1_In.Background = DemoMenuBarButton.Light_MouseDown;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft:
                    this.BD_1.BorderBrush = DemoMenuBarButton.BorderBrush_MouseOver;
                    this.BD_1.Background = Brushes.Transparent;
                    this.BD_1_In.BorderBrush = Brushes.White;
                    this.BD_1_In.Background = DemoMenuBarButton.Light_MouseOver;
                    break;
                default:
                    this.BD_1.BorderBrush = null;
                    this.BD_1.Background = Brushes.Transparent;
                    this.BD_1_In.BorderBrush = null;
                    this.BD_1_In.Background = null;
                    break;
            }


            // Disabled dims the whole control to 30% opacity; every other status restores full
            // opacity.
            if (this.Status == Enum_MenuBarSmallButtonStatus.Disabled) this.Opacity = 0.3;
            else this.Opacity = 1;
        }

        // ------------------------------------------------------------------------

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(false, OnPropertyChanged_IsChecked));
        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSmallButton v) v.OnIsCheckedChanged(e);
        }
        protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        // ------------------------------------------------------------------------

        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register(
            "IsRemoving", typeof(bool), typeof(DemoMenuBarSmallButton),
            new PropertyMetadata(false));
        public bool IsRemoving
        {
            get { return (bool)GetValue(IsRemovingProperty); }
            set { SetValue(IsRemovingProperty, value); }
        }

        // ------------------------------------------------------------------------

        public void Update()
        {
            if (this.Tree == null) return;

            // With no children, BD_0 and BD_0_In span both grid columns and the arrow is hidden
            // but keeps its layout space; with children they take one column each.
            bool hasChildren = this.Tree.Children.Count() > 0;
            Grid.SetColumnSpan(this.BD_0, hasChildren ? 1 : 2);
            Grid.SetColumnSpan(this.BD_0_In, hasChildren ? 1 : 2);
            this.UI_Arrow.Visibility = hasChildren ? Visibility.Visible : Visibility.Hidden;

            // Precedence is Disabled, then MainFocus, then the mouse states. Example: an enabled,
            // focused node with children, with the pointer over BD_1, gets MainFocus rather than
            // MouseOverRight.
            if (!this.IsEnabled)
                this.Status = Enum_MenuBarSmallButtonStatus.Disabled;
            else if (this.IsKeyboardFocusWithin)
                this.Status = Enum_MenuBarSmallButtonStatus.MainFocus;
            else if (hasChildren)
            {
                // Pressed or hover is read from the live left mouse button state, not from the
                // event that triggered Update.
                if (this.BD_0.IsMouseOver || this.BD_0_In.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarSmallButtonStatus.MouseDownLeft : Enum_MenuBarSmallButtonStatus.MouseOverLeft;
                else if (this.BD_1.IsMouseOver || this.BD_1_In.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarSmallButtonStatus.MouseDownRight : Enum_MenuBarSmallButtonStatus.MouseOverRight;
                else
                    this.Status = Enum_MenuBarSmallButtonStatus.Default;
            }
            else
            {
                // Without children the whole control counts as one area, giving the unsided
                // MouseOver or MouseDown.
                if (this.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarSmallButtonStatus.MouseDown : Enum_MenuBarSmallButtonStatus.MouseOver;
                else
                    this.Status = Enum_MenuBarSmallButtonStatus.Default;
            }
        }

        public void ReloadIcon()
        {
            IMCommand m = null;
            // Resolves the command the same way as OnCommandChanged, but a missing wrapper or
            // command sets Icon to null instead of keeping the old image.
            if (this.Command is IMCommand) m = (IMCommand)this.Command;
            else if (this.Command != null) m = MCommand.Get(this.Command);
            this.Icon = m?.GetIcon();
        }

        public void Execute(bool bykeyboard = false)
        {
            // Only nodes with children act here, so a leaf does nothing in this method. Tree must
            // be set, since Tree.Children is read without a null check.
            if (this.Tree.Children.Count() > 0)
            {
                // The submenu opens for keyboard execution or when Status shows the pointer on the
                // right side; a release on the left side opens nothing.
                if (bykeyboard || this.Status == Enum_MenuBarSmallButtonStatus.MouseOverRight
                    || this.Status == Enum_MenuBarSmallButtonStatus.MouseDownRight)
                {
                    // The suit is looked up before the delay, on the UI thread; if none is found,
                    // the delayed call does nothing.
                    DemoMenuBarSuit mbs = this.FindAncestor<DemoMenuBarSuit>();
                    // Waits 200 ms on a pool thread, then returns to the UI thread with
                    // Dispatcher.Invoke, because WPF objects must be used on their dispatcher's
                    // thread.
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(200);
                        this.Dispatcher.Invoke(() =>
                        {
                            mbs?.OpenSubmenu(this.Tree, this);
                        });
                    });
                }
            }
        }

        public void ApplyConfig()
        {
            // Reads the Normal, MouseOver and MouseDown entries for MenuBar_Modern. A null entry
            // leaves the matching shared brush unchanged, and only the Normal entry is applied to
            // TB_0 directly.
            var fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Normal];
            if (fu != null)
            {
                fu.Apply(this.TB_0);
                // These Foreground brushes are static members of DemoMenuBarButton, so the new
                // values take effect here the next time OnStatusChanged runs.
                DemoMenuBarButton.Foreground_Default = fu.Foreground;
            }
            fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver];
            if (fu != null) DemoMenuBarButton.Foreground_MouseOver = fu.Foreground;

            fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown];
            if (fu != null) DemoMenuBarButton.Foreground_MouseDown = fu.Foreground;

            // 加载图标
            this.ReloadIcon();
            // 重新绘画箭头
            this.UI_Arrow.InvalidateVisual();
        }

        // ------------------------------------------------------------------------

        private void UI_MouseEnterOrLeave(object sender, MouseEventArgs e)
        {
            // Re-evaluates Status each time the pointer enters or leaves an element using this
            // handler, so the Left and Right states follow it between BD_0 and BD_1.
            this.Update();
        }

        // ------------------------------------------------------------------------

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The button is pressed at this point, so Update yields a MouseDown status.
            this.Update();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Update runs after the release, so Status is back to a hover state such as
            // MouseOverRight, which Execute then checks.
            this.Update();
            this.Execute();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus arriving gives MainFocus; on loss, Update falls back to the enablement and
            // mouse-based states.
            this.Update();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.Update();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Arrow keys are marked handled so WPF's own focus navigation does not also run, and
            // the move is handed to the node. Enter executes as keyboard input, which opens the
            // submenu of a node with children whatever the Status.
            switch (e.Key)
            {
                case Key.Left:
                    e.Handled = true;
                    this.Tree?.KeyboardFocusMoveLeft();
                    break;
                case Key.Right:
                    e.Handled = true;
                    this.Tree?.KeyboardFocusMoveRight();
                    break;
                case Key.Up:
                    e.Handled = true;
                    this.Tree?.KeyboardFocusMoveUp();
                    break;
                case Key.Down:
                    e.Handled = true;
                    this.Tree?.KeyboardFocusMoveDown();
                    break;
                case Key.Enter:
                    e.Handled = true;
                    this.Execute(true);
                    break;
            }
        }

        // ------------------------------------------------------------------------
        private void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            this.IsEnabled = true;
        }

        private void OnIMCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Changes to IsEnabled or IsMouseOver re-run Update, which covers the re-enabling in
            // OnCommandChanged and hover over the whole control.
            if (e.Property == UIElement.IsEnabledProperty || e.Property == UIElement.IsMouseOverProperty)
            {
                this.Update();
            }
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            // Removes this node from its parent, then climbs: each ancestor left with Count 0 is
            // removed from its own parent. Example: removing the only child of B, where B sits
            // under A, also removes B from A, and goes on if A is then empty. A node with no
            // parent is never removed.
            DemoMenuBarTree current = this.Tree;
            DemoMenuBarTree parent = current?.Parent;
            // A null Tree or a node without a parent makes the click do nothing.
            if (current == null) return;
            if (parent == null) return;
            parent.Remove(current);
            while (parent != null && parent.Count == 0)
            {
                current = parent;
                parent = parent.Parent;
                if (parent == null) break;
                parent.Remove(current);
            }
        }
    }
}
