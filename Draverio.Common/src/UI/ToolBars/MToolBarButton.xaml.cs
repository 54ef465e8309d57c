/*
 * Renders one toolbar entry for an MToolBarTree node as a split button: a main half that runs the
 * node's command and, when the node has children, an arrow half that asks the enclosing MToolBar
 * to open a submenu. Setting Tree copies the node's name, command and children into Header,
 * Command and PopupItems, and subscribes to the node's change events. Setting Command hooks
 * CanExecuteChanged, binds IsChecked one-way to the command, and takes an icon and tooltip from
 * its IMCommand form. Update turns tree shape, IsEnabled and pointer position into a Status value,
 * and OnStatusChanged paints the two halves with resource brushes for that Status. Press and
 * release handlers share a flag, so a click acts only when both happen on this control.
 */
namespace Draverio.Common.UI.ToolBars {
    using System;
	using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Interop;
    using Microsoft.Win32;
    using Draverio.UDVs.Interfaces;
    using Draverio.Common.UI.Commands;
    using Draverio.Common.UI.Themes;
    using Draverio.Extensions;
    using Draverio.Extensions.Interfaces;
    
    public partial class MToolBarButton : UserControl {
        public MToolBarButton() {
            this.InitializeComponent();
            this.HighestOptimize(true);
        }

        /// <summary>
        /// 获取/设置按钮关联的树。
        /// </summary>
        public MToolBarTree Tree {
            get { return (MToolBarTree)this.GetValue(TreeProperty); }
            set { this.SetValue(TreeProperty, value); }
        }
        /// <summary>
        /// 获取/设置按钮关联的树。
        /// </summary>
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree", typeof(MToolBarTree), typeof(MToolBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Tree));
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnTreeChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Tree"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e) {
            // The previous node is released first: its View link is cleared and both handlers are
            // removed, so later changes to that node no longer refresh this button.
            if (e.OldValue is MToolBarTree) {
                var old = (MToolBarTree)e.OldValue;
                old.View = null;
                old.Changed -= OnTreeNodeChanged;
                old.PropertyChanged -= OnTreePropertyChanged;
            }
            if (e.NewValue is MToolBarTree) {
                var tb = (MToolBarTree)e.NewValue;
                // The node gets a back-reference to this button through View. Its name, command
                // and children are copied into Header, Command and PopupItems, and setting Command
                // here in turn runs OnCommandChanged.
                tb.View = this;
                tb.Changed += OnTreeNodeChanged;
                tb.PropertyChanged += OnTreePropertyChanged;
                this.Header = tb.Name;
                this.Command = tb.Command;
                this.PopupItems = tb.Children;
            }
            // Update also runs when the new value is null, but it returns at once in that case and
            // leaves Status unchanged.
            this.Update();
        }
        /// <summary>
        /// A Reset counts only for this button's own node. Any other event counts only when its
        /// node's parent is this button's node, that is, when a direct child changed. Either can
        /// change whether the node has children, so Update re-evaluates the arrow and the split
        /// layout.
        /// </summary>
        private void OnTreeNodeChanged(object sender, MToolBarTreeChangedEventArgs e) {
            if (e.E == Enum_MTreeBarTreeChangedEvent.Reset) {
                if (e.Tree == this.Tree) { this.Update(); }
            }else {
                if (e.Tree?.Parent == this.Tree) { this.Update(); }
            }
        }
        /// <summary>
        /// Name and IsShowName both lead to reading Name into Header again. Other property names
        /// are ignored, and senders that are not MToolBarTree are skipped.
        /// </summary>
        private void OnTreePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (!(sender is MToolBarTree)) { return; }
            var tree = (MToolBarTree)sender;
            switch (e.PropertyName) {
                case nameof(MToolBarTree.Name):
                case nameof(MToolBarTree.IsShowName):
                    this.Header = tree.Name; break;
            }
        }
        /// <summary>
        /// 获取/设置按钮关联的命令。
        /// </summary>
        public ICommand Command {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// 获取/设置按钮关联的命令。
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(MToolBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Command));
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnCommandChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Command"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e) {
            IMCommand mcmd = null;
            // Command already holds the new value here, so enablement is queried from it with Tag
            // as the parameter; a null command leaves the button disabled.
            IsEnabled = this.Command?.CanExecute(this.Tag) ?? false;
            // Unhooking the old command, clearing its IsChecked binding and resetting IsChecked to
            // false keeps a checked look from carrying over when the command is swapped or
            // removed.
            if (e.OldValue is ICommand) {
                ((ICommand)e.OldValue).CanExecuteChanged -= OnCommandCanExecutedChanged;
                BindingOperations.ClearBinding(this, IsCheckedProperty);
                IsChecked = false;
            }
            if (e.NewValue is ICommand) {
                ICommand cmd = (ICommand)e.NewValue;
                cmd.CanExecuteChanged += OnCommandCanExecutedChanged;
                // IsChecked follows a property named IsChecked on the command object itself,
                // one-way, so the button shows that state but never writes it back.
                BindingOperations.SetBinding(this, IsCheckedProperty, new Binding() {
                    Path = new PropertyPath(IsCheckedProperty.Name),
                    Source = cmd,
                    Mode = BindingMode.OneWay,
                });
            }
            // The IMCommand form is used directly when the command implements it, and otherwise
            // looked up through MCommand.Get. When none is found, Icon and ToolTip keep their
            // previous values; when its Icon is null, only Icon does.
            if (this.Command is IMCommand) { mcmd = (IMCommand)this.Command; } else if (this.Command!=null) { mcmd = MCommand.Get(this.Command); }
            if (mcmd!=null) {
                if (mcmd.Icon!=null) { this.Icon = mcmd.GetIcon(); }
                this.ToolTip = new MUICommandToolTip() { DataContext = mcmd };
            }
        }
        /// <summary>
        /// 获取/设置图标。
        /// </summary>
        public ImageSource Icon {
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }
        /// <summary>
        /// 获取/设置图标。
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(MToolBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Icon));
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnIconChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Icon"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// 获取/设置标题。标题可以为UIElement类型。
        /// </summary>
        public object Header {
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
        /// <summary>
        /// 获取/设置标题。标题可以为UIElement类型。
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(MToolBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Header));
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnHeaderChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Header"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// 获取/设置弹出菜单的内容。
        /// </summary>
        public IEnumerable PopupItems {
            get { return (IEnumerable)this.GetValue(PopupItemsProperty); }
            set { this.SetValue(PopupItemsProperty, value); }
        }
        /// <summary>
        /// 获取/设置弹出菜单的内容。
        /// </summary>
        public static readonly DependencyProperty PopupItemsProperty =
            DependencyProperty.Register("PopupItems", typeof(IEnumerable), typeof(MToolBarButton),
            new PropertyMetadata(null, OnPropertyChanged_PopupItems));
        private static void OnPropertyChanged_PopupItems(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnPopupItemsChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_PopupItems"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnPopupItemsChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// 获取按钮状态。
        /// </summary>
        public Enum_MToolBarButtonStatus Status {
            // Only this class and subclasses can set Status; within this class, only Update
            // assigns it.
            get { return (Enum_MToolBarButtonStatus)this.GetValue(StatusProperty); }
            protected set { this.SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// 获取按钮状态。
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(Enum_MToolBarButtonStatus), typeof(MToolBarButton),
                new PropertyMetadata(Enum_MToolBarButtonStatus.Default, OnPropertyChanged_Status));
        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnStatusChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Status"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e) {
            // The toggle-down border gets the same resource brushes whatever the status.
            BD_ToggleDown.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_ToggleDown"];
            BD_ToggleDown.Background = (Brush)this.Resources["Resource_Background_ToggleDown"];
            // BD_0 and BD_0_In paint the main half, and BD_1 and BD_1_In paint the arrow half. The
            // half under the pointer gets the full hover or press brushes, and the other half of a
            // split button gets only the hover border and inner light on a transparent fill.
            // Example: MouseDownRight gives BD_0 the hover border with a transparent fill and BD_1
            // the press brushes. Plain MouseOver highlights BD_0 and falls to the default case for
            // BD_1, which clears it.
            switch (this.Status) {
                case Enum_MToolBarButtonStatus.MouseOver:
                case Enum_MToolBarButtonStatus.MouseOverLeft:
                    BD_0.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                    BD_0.Background = (Brush)this.Resources["Resource_Background_MouseOver"];
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                    break;
                case Enum_MToolBarButtonStatus.MouseDown:
                case Enum_MToolBarButtonStatus.MouseDownLeft:
                    BD_0.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseDown"];
                    BD_0.Background = (Brush)this.Resources["Resource_Background_MouseDown"];
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = (Brush)this.Resources["Resoruce_Light_MouseDown"];
                    break;
                case Enum_MToolBarButtonStatus.MouseOverRight:
                case Enum_MToolBarButtonStatus.MouseDownRight:
                    BD_0.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                    break;
                default:
                    BD_0.BorderBrush = null;
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = null;
                    break;
            }
            switch (this.Status) {
                case Enum_MToolBarButtonStatus.MouseOverRight:
                    BD_1.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                    BD_1.Background = (Brush)this.Resources["Resource_Background_MouseOver"];
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                    break;
                case Enum_MToolBarButtonStatus.MouseDownRight:
                    BD_1.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseDown"];
                    BD_1.Background = (Brush)this.Resources["Resource_Background_MouseDown"];
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = (Brush)this.Resources["Resoruce_Light_MouseDown"];
                    break;
                case Enum_MToolBarButtonStatus.MouseOverLeft:
                case Enum_MToolBarButtonStatus.MouseDownLeft:
                    BD_1.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                    break;
                default:
                    BD_1.BorderBrush = null;
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = null;
                    break;
            }
            // Disabled is the only status drawn at 0.3 opacity; every other status restores full
            // opacity.
            if (this.Status == Enum_MToolBarButtonStatus.Disabled) {
                this.Opacity = 0.3;
            } else {
                this.Opacity = 1.0;
            }
        }
        /// <summary>
        /// Apart from the reset to false in OnCommandChanged, the value comes from the one-way
        /// binding to the command.
        /// </summary>
        public bool IsChecked {
            get { return (bool)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(MToolBarButton),
            new PropertyMetadata(false, OnPropertyChanged_IsChecked));
        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarButton) { ((MToolBarButton)d).OnIsCheckedChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_IsChecked"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// 更新
        /// </summary>
        public void Update() {
            // Without a node, nothing is recomputed. A node with at least one child makes the
            // button split: BD_0 shrinks to one column and the 12-pixel arrow column appears. With
            // no children, BD_0 spans both columns and the arrow column is 0 wide. Count()
            // enumerates the whole child sequence.
            if (this.Tree == null) { return; }
            bool ba = this.Tree.Children.Count() > 0;
            Grid.SetColumnSpan(BD_0, ba ? 1 : 2);
            Grid.SetColumnSpan(BD_0_In, ba ? 1 : 2);
            this.UI_Arrow.Visibility = ba ? Visibility.Visible : Visibility.Hidden;
            this.CD_Arrow.Width = new GridLength(ba ? 12 : 0, GridUnitType.Pixel);
            // IsEnabled takes precedence over pointer state. For a split button, the half under
            // the pointer picks a Left or Right status, pressed or not according to the global
            // left-button state. Otherwise the whole control's IsMouseOver chooses among
            // MouseOver, MouseDown and Default.
            if (this.IsEnabled == false) {
                this.Status = Enum_MToolBarButtonStatus.Disabled;
            } else {
                if (ba) {
                    if (this.BD_0.IsMouseOver || this.BD_0_In.IsMouseOver) {
                        this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                            Enum_MToolBarButtonStatus.MouseDownLeft : Enum_MToolBarButtonStatus.MouseOverLeft;
                    }else if (this.BD_1.IsMouseOver || this.BD_1_In.IsMouseOver) {
                        this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                            Enum_MToolBarButtonStatus.MouseDownRight : Enum_MToolBarButtonStatus.MouseOverRight;
                    } else {
                        this.Status = Enum_MToolBarButtonStatus.Default;
                    }
                } else {
                    if (this.IsMouseOver) {
                        this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                            Enum_MToolBarButtonStatus.MouseDown : Enum_MToolBarButtonStatus.MouseOver;
                    } else {
                        this.Status = Enum_MToolBarButtonStatus.Default;
                    }
                }
            }
        }
        /// <summary>
        /// 重载图标。
        /// </summary>
        public void ReloadIcon() {
            // The IMCommand is found the same way as in OnCommandChanged, but here Icon is
            // assigned every time: it becomes null when no IMCommand is found, and GetIcon is
            // called without first checking Icon.
            IMCommand mcmd = null;
            if (this.Command is IMCommand) { mcmd = (IMCommand)this.Command; } else if (this.Command != null) { mcmd = MCommand.Get(this.Command); }
            this.Icon = mcmd != null ? mcmd.GetIcon() : null;
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // IsEnabled changes come from OnCommandCanExecutedChanged and OnCommandChanged, so
            // command availability reaches Status through this path. IsMouseOver covers the
            // pointer entering or leaving the control as a whole.
            if (e.Property == IsEnabledProperty || e.Property == IsMouseOverProperty) {
                this.Update();
            }
        }
        /// <summary>
        /// Set on press and cleared after release, so a release acts only when the press also
        /// landed on this control.
        /// </summary>
        private bool mousedowned = false;
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) { base.OnMouseLeftButtonDown(e);
            this.mousedowned = true;
            this.Update();
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) { base.OnMouseLeftButtonUp(e);
            // Update runs before the branch so that Status reflects where the pointer is at
            // release.
            this.Update();
            if (!this.mousedowned) { this.mousedowned = false; return; }
            // Only a release over the arrow half of a button with children opens the submenu,
            // through the nearest MToolBar ancestor; if no ancestor is found, nothing happens.
            // Every other release, including one over the main half of a split button, executes
            // the command with a null parameter.
            if (this.Tree != null && this.Tree.Children.Count() > 0 && this.Status == Enum_MToolBarButtonStatus.MouseOverRight) {
                var toolbar = this.FindAncestor<MToolBar>();
                toolbar?.OpenSubmenu(this.Tree);
            } else {
                this.Command?.Execute(null);
            }
            this.mousedowned = false;
        }
        /// <summary>
        /// Recomputes Status on enter or leave. The control's own IsMouseOver does not change when
        /// the pointer moves between its halves, so OnPropertyChanged alone would not refresh the
        /// split highlight.
        /// </summary>
        private void UI_MouseEnterOrLeave(object sender, RoutedEventArgs e) {
            this.Update();
        }
        private void OnCommandCanExecutedChanged(object sender,EventArgs e) {
            // Queries again with Tag as the parameter, as OnCommandChanged does. The resulting
            // IsEnabled change reaches Update through OnPropertyChanged.
            this.IsEnabled = this.Command?.CanExecute(this.Tag)??false;
        }
    }
    /// <summary>
    /// Glyph drawn in code: a filled, closed triangle through (0,0), (3,3) and (0,6), with its tip
    /// pointing right at x = 3.
    /// </summary>
    internal class MToolBarButtonArrow : UserControl {
        public MToolBarButtonArrow() {
            this.Width = 6; this.Height = 3;
        }
        protected override void OnRender(DrawingContext ctx) {
            base.OnRender(ctx);
            var sgm = new StreamGeometry();
            var br = Brushes.Black;
            // Black by default and when no theme is set; white when the current theme reports a
            // dark background.
            if (MUITheme.Now?.IsBackgroundDark ?? false) { br = Brushes.White; }
            using (var sgmctx = sgm.Open()) {
                sgmctx.BeginFigure(new Point(0, 0), true, true);
                sgmctx.LineTo(new Point(3, 3), true, true);
                sgmctx.LineTo(new Point(0, 6), true, true);
            }
            ctx.DrawGeometry(br, null, sgm);
        }
    }
    /// <summary>
    /// Maps header text to a margin: null or empty text gives a zero margin, and any other text
    /// gives Thickness(2,1,4,1).
    /// </summary>
    [ValueConversion(typeof(string),typeof(Thickness))]
    internal class TextNotEmptyAndMargin : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (string.IsNullOrEmpty(value?.ToString())) {
                return new Thickness(0);
            } else {
                return new Thickness(2, 1, 4, 1);
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // ConvertBack recovers only whether text was present. A Thickness whose Right is above
            // 0, such as the 4 that Convert produces, yields a placeholder non-empty string;
            // anything else yields an empty string.
            if (!(value is Thickness) || !(((Thickness)value).Right > 0)) { return string.Empty; }
            return "NotEmptyString";
        }
    }
}
