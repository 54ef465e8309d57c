/*
 * Turns a menu-bar tree node into a small clickable button whose look follows its hover, press,
 * focus and enabled state. Setting Tree binds the node to this view, copies its name into Header
 * and its command into Command. A Command change sets IsEnabled, the icon and the tooltip. Mouse,
 * focus, IsEnabled and IsMouseOver changes all call Update, which works out a Status.
 * OnStatusChanged then paints the main part (BD_0, BD_0_In, TB_0) and the arrow part (BD_1,
 * BD_1_In). When the node has children the button splits into those two parts and each part can be
 * hovered or pressed on its own.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Draverio.Common;
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Commands;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// MenuBarSmallButton.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarSmallButton : UserControl
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public MenuBarSmallButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 树
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so assigning a new node rewires event subscriptions
        /// and the node's back-reference to this control.
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register("Tree", typeof(MenuBarTree), typeof(MenuBarSmallButton), new PropertyMetadata(null, OnPropertyChanged_Tree) );
        static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton)
                ((MenuBarSmallButton)d).OnTreeChanged(e);
        }
        /// <summary>
        /// Detaches the old node before attaching the new one, so a node that has been replaced no
        /// longer points at this view and its events no longer update this control.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree)
            {
                MenuBarTree mod = (MenuBarTree)e.OldValue;
                mod.View = null;
                mod.Changed -= OnTreeNodeChanged;
                mod.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                MenuBarTree mvd = (MenuBarTree)e.NewValue;
                mvd.View = this;
                mvd.Changed += OnTreeNodeChanged;
                mvd.PropertyChanged += OnTreeNodePropertyChanged;
                // Header and Command are copied once at attach time; later Name changes arrive
                // through OnTreeNodePropertyChanged, but a later change to the node's Command is
                // not picked up here.
                this.Header = mvd.Name;
                this.Command = mvd.Command;
            }
        }
        void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the "Name" property is mirrored into Header; every other property notification
            // from the node is ignored.
            if (e.PropertyName.Equals("Name"))
            {
                this.Header = this.Tree.Name;
            }
        }
        void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {

        }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MenuBarSmallButton), new PropertyMetadata(null, OnPropertyChanged_Command) );
        static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton)
                ((MenuBarSmallButton)d).OnCommandChanged(e);
        }
        /// <summary>
        /// WPF calls this only when the value actually changes, so assigning the same command again
        /// does not re-subscribe or reload the icon.
        /// </summary>
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // By the time this runs, this.Command already holds the new value, so enablement
            // reflects the new command; a null command leaves the button disabled.
            this.IsEnabled = this.Command?.CanExecute(this.Tag) ?? false;
            if (e.OldValue is ICommand)
            {
                ICommand cm = (ICommand)e.OldValue;
                cm.CanExecuteChanged -= this.OnCommandCanExecutedChanged;
            }
            if (e.NewValue is ICommand)
            {
                ICommand cm = (ICommand)e.NewValue;
                // Icon and tooltip data come from an IMCommand, either the command itself or one
                // found through MCommand.Get; if neither is available, the icon and tooltip keep
                // their previous values.
                IMCommand omc = null;
                cm.CanExecuteChanged += this.OnCommandCanExecutedChanged;
                if (cm is IMCommand)
                    omc = (IMCommand)cm;
                else if (cm != null)
                    omc = MCommand.Get(cm);
                if (omc != null)
                {
                    // The icon is only replaced when the command defines one, so a command without
                    // an icon leaves any earlier Icon in place.
                    if (omc.Icon != null)
                        this.Icon = omc.GetIcon();
                    this.ToolTip = new MUICommandToolTip() { DataContext = omc, };
                }
            }
        }

        /// <summary>
        /// 小图标
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(MenuBarSmallButton), new PropertyMetadata(null, OnPropertyChanged_Icon) );
        static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton)
                ((MenuBarSmallButton)d).OnIconChanged(e);
        }
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 标记
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(MenuBarSmallButton), new PropertyMetadata(null, OnPropertyChanged_Header) );
        static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton)
                ((MenuBarSmallButton)d).OnHeaderChanged(e);
        }
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 状态
        /// </summary>
        public Enum_MenuBarSmallButtonStatus Status
        {
            get { return (Enum_MenuBarSmallButtonStatus)GetValue(StatusProperty); }
            protected set { SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// Status has a protected setter and starts at Default; Update is the method that writes
        /// it, and each change repaints the button through OnStatusChanged.
        /// </summary>
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register("Status", typeof(Enum_MenuBarSmallButtonStatus), typeof(MenuBarSmallButton), new PropertyMetadata(Enum_MenuBarSmallButtonStatus.Default, OnPropertyChanged_Status) );
        static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton)
                ((MenuBarSmallButton)d).OnStatusChanged(e);
        }
        /// <summary>
        /// The first switch paints the main part and the second paints the arrow part. The part not
        /// under the pointer gets an outline-only look, with the hover border and a transparent
        /// background. Example: pressing over the arrow of a split button gives MouseDownRight, so
        /// BD_0 shows the hover border on a transparent background while BD_1 gets the mouse-down
        /// brushes.
        /// </summary>
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (this.Status)
            {
                case Enum_MenuBarSmallButtonStatus.MouseOver:
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft:
                case Enum_MenuBarSmallButtonStatus.MainFocus:
                    BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                    BD_0.Background = MenuBarButton.Background_MouseOver;
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = MenuBarButton.Light_MouseOver;
                    TB_0.Foreground = MenuBarButton.Foreground_MouseOver;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseDown:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft:
                    BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseDown;
                    BD_0.Background = MenuBarButton.Background_MouseDown;
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = MenuBarButton.Light_MouseDown;
                    TB_0.Foreground = MenuBarButton.Foreground_MouseDown;
                    break;
                // Right-side states highlight the main part only as an outline, since the pointer
                // is on the arrow part.
                case Enum_MenuBarSmallButtonStatus.MouseOverRight:
                case Enum_MenuBarSmallButtonStatus.MouseDownRight:
                    BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = MenuBarButton.Light_MouseOver;
                    TB_0.Foreground = MenuBarButton.Foreground_MouseOver;
                    break;
                default:
                    BD_0.BorderBrush = null;
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = null;
                    TB_0.Foreground = MenuBarButton.Foreground_Default;
                    break;
            }
            // MouseOver, MainFocus and MouseDown are the unsplit or focused states, so the arrow
            // part stays unpainted for them.
            switch (this.Status)
            {
                case Enum_MenuBarSmallButtonStatus.MouseOverRight:
                    BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                    BD_1.Background = MenuBarButton.Background_MouseOver;
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = MenuBarButton.Light_MouseOver;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseDownRight:
                    BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseDown;
                    BD_1.Background = MenuBarButton.Background_MouseDown;
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = MenuBarButton.Light_MouseDown;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft:
                    BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = MenuBarButton.Light_MouseOver;
                    break;
                case Enum_MenuBarSmallButtonStatus.MouseOver:
                case Enum_MenuBarSmallButtonStatus.MainFocus:
                case Enum_MenuBarSmallButtonStatus.MouseDown:
                default:
                    BD_1.BorderBrush = null;
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = null;
                    break;
            }
            // The disabled look comes only from reduced opacity; the brushes fall through to the
            // default branches above.
            if (this.Status == Enum_MenuBarSmallButtonStatus.Disabled)
                this.Opacity = 0.3;
            else
                this.Opacity = 1.0;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // A node with at least one child makes the button split. Without a node or without
            // children, the main part spans both grid columns and the arrow is hidden, though it
            // still takes up layout space.
            bool splited = this.Tree != null && this.Tree.Children.Count() > 0;
            Grid.SetColumnSpan(BD_0, splited ? 1 : 2);
            Grid.SetColumnSpan(BD_0_In, splited ? 1 : 2);
            UI_Arrow.Visibility = splited ? Visibility.Visible : Visibility.Hidden;
            // Priority order is disabled, then keyboard focus, then mouse position. A disabled
            // button never shows hover, and a focused one shows MainFocus even while the pointer
            // is over it.
            if (!this.IsEnabled)
                this.Status = Enum_MenuBarSmallButtonStatus.Disabled;
            else if (this.IsKeyboardFocusWithin)
                this.Status = Enum_MenuBarSmallButtonStatus.MainFocus;
            else if (splited)
            {
                // When split, the part under the pointer decides the side. The live left-button
                // state picks the down or over variant, so the result depends on the moment Update
                // runs.
                if (this.BD_0.IsMouseOver || this.BD_0_In.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDownLeft : Enum_MenuBarSmallButtonStatus.MouseOverLeft;
                else if (this.BD_1.IsMouseOver || this.BD_1_In.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDownRight : Enum_MenuBarSmallButtonStatus.MouseOverRight;
                else
                    this.Status = Enum_MenuBarSmallButtonStatus.Default;
            }
            else
            {
                // When unsplit, hover on the whole control counts, not just on BD_0.
                if (this.IsMouseOver)
                    this.Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDown : Enum_MenuBarSmallButtonStatus.MouseOver;
                else
                    this.Status = Enum_MenuBarSmallButtonStatus.Default;
            }
        }
        /// <summary>
        /// Unlike OnCommandChanged, this always overwrites Icon, setting it to null when there is
        /// no command or no IMCommand can be resolved.
        /// </summary>
        public void ReloadIcon()
        {
            IMCommand icmd = null;
            if (this.Command is IMCommand)
                icmd = (IMCommand)this.Command;
            else if (this.Command != null)
                icmd = MCommand.Get(this.Command);
            this.Icon = icmd?.GetIcon();
        }
        /// <summary>
        /// 执行
        /// </summary>
        public void Execute(bool bykeyboard = false)
        {
        }
        /// <summary>
        /// Reads the modern menu-bar fonts from the application-wide font set. Only the default
        /// font is applied to the label text; the mouse-over and mouse-down fonts only supply
        /// foreground brushes. A missing font unit leaves the matching brush unchanged.
        /// </summary>
        public void ApplyConfig()
        {
            // 字体信息：
            FontUnit fu;
            fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Default];
            if (fu != null)
            {
                fu.Apply(this.TB_0);
                // These foregrounds are static members of MenuBarButton, so changing them affects
                // every button that paints from them, not only this instance.
                MenuBarButton.Foreground_Default = fu.Foreground;
            }
            fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver];
            if (fu != null)
                MenuBarButton.Foreground_MouseOver = fu.Foreground;
            fu = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown];
            if (fu != null)
                MenuBarButton.Foreground_MouseDown = fu.Foreground;
            // The icon is reloaded and the arrow redrawn because the arrow picks its colour from
            // the current theme during OnRender.
            this.ReloadIcon();
            this.UI_Arrow.InvalidateVisual();
        }
        /// <summary>
        /// Does the same work as ApplyConfig but takes its fonts from the given configuration
        /// instead of the application-wide font set.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            // 字体信息：
            FontUnit fu;
            fu = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Default);
            if (fu != null)
            {
                fu.Apply(this.TB_0);
                MenuBarButton.Foreground_Default = fu.Foreground;
            }
            fu = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver);
            if (fu != null)
                MenuBarButton.Foreground_MouseOver = fu.Foreground;
            fu = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown);
            if (fu != null)
                MenuBarButton.Foreground_MouseDown = fu.Foreground;
            this.ReloadIcon();
            this.UI_Arrow.InvalidateVisual();
        }

        #region 事件处理

        void UI_MouseEnterOrLeave(object sender, MouseEventArgs e)
        {
            this.Update();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Update();
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Update runs before Execute so the status leaves the pressed state as the mouse
            // button is released.
            this.Update();
            this.Execute();
        }
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.Update();
        }
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.Update();
        }
        /// <summary>
        /// Arrow keys are marked handled even when Tree is null, so they never reach the parent's
        /// default focus navigation. Moving focus is left to the tree.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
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

        /// <summary>
        /// Re-evaluates enablement when the command signals a change; the resulting IsEnabled
        /// change reaches Update through OnPropertyChanged.
        /// </summary>
        void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            this.IsEnabled = this.Command?.CanExecute(null) ?? false;
        }
        void OnIMCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsEnabled and IsMouseOver changes go through Update, so enabling, disabling and
            // pointer entry or exit all refresh Status without any other call.
            if (e.Property == IsEnabledProperty || e.Property == IsMouseOverProperty)
            
                this.Update();
        }

        #endregion

    }
}
