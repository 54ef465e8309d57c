/*
 * Shows one MenuBarTree node as a menu-bar button. Setting Tree copies the node's name and command
 * into Header and Command. Command in turn drives IsEnabled, the icon, the tooltip and a one-way
 * IsChecked binding. Update derives Status from the enabled state, keyboard focus, pointer
 * position and the left mouse button, and the Status callback repaints the control from
 * MenuBarButton's shared brushes. A node with children splits the control into a command part
 * (BD_0) and a submenu part (BD_1, with the arrow). Execute reads Status to choose between opening
 * the submenu through the enclosing MenuBarSuit and running the command.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;

using Draverio.Common.UI;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI.Fonts;

using Draverio.View.Mains.Windows;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// MenuBarSmallButton.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarSmallButton : UserControl
    {
        /// <summary>构造函数
        /// </summary>
        public MenuBarSmallButton()
        {
            InitializeComponent();
            WPFExtends.HighestOptimize(this, true);
        }

        /// <summary>目录节点
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree",
            typeof(MenuBarTree),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Tree)
        );
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnTreeChanged(e); }
        }
        /// <summary>
        /// Moves the two-way link from the old node to the new one. The old node's View and event
        /// handlers are detached first, so a replaced node no longer points to or notifies this
        /// control. The new node then gets View = this, which MenuBarKeyCoverItem reads to copy the
        /// enabled state.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree)
            {
                MenuBarTree old = (MenuBarTree)e.OldValue;
                old.View = null;

                old.Changed -= OnTreeNodeChanged;
                old.PropertyChanged -= OnTreeNodePropertyChanged;
            }

            if (e.NewValue is MenuBarTree)
            {
                MenuBarTree tree = (MenuBarTree)e.NewValue;
                tree.View = this;

                tree.Changed += OnTreeNodeChanged;
                tree.PropertyChanged += OnTreeNodePropertyChanged;

                // Header and Command are seeded here and kept in step afterwards by
                // OnTreeNodePropertyChanged. Assigning Command runs OnCommandChanged, which in
                // turn sets IsEnabled.
                this.Header = tree.Name;
                this.Command = tree.Command;
            }

            // Runs even when the new value is null. In that case Update returns at once, so the
            // control keeps its last layout and Status.
            Update();
        }
        /// <summary>
        /// Only the node's Name and Command properties are mirrored; every other property name is
        /// ignored.
        /// </summary>
        private void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name": {
                        this.Header = this.Tree.Name;
                        return;
                    }
                case "Command": {
                        this.Command = this.Tree.Command;
                        return;
                    }
                default: { return; }
            }
        }
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
        }

        /// <summary>命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Command)
        );
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnCommandChanged(e); }
        }
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsEnabled follows CanExecute with Tag as the parameter, and a null Command disables
            // the button. A change in IsEnabled reaches Update through OnPropertyChanged.
            this.IsEnabled = Command == null ? false : Command.CanExecute(this.Tag);

            // The old command's CanExecuteChanged handler and IsChecked binding are removed, and
            // IsChecked is reset to false. This stops a replaced command from changing this
            // button's enabled or checked state.
            if (e.OldValue is ICommand)
            {
                ICommand command = (ICommand)e.OldValue;
                command.CanExecuteChanged -= OnCommandCanExecutedChanged;

                BindingOperations.ClearBinding(this, IsCheckedProperty);
                this.IsChecked = false;
            }

            if (e.NewValue is ICommand)
            {
                ICommand command = (ICommand)e.NewValue;
                IMCommand icommand = null;

                command.CanExecuteChanged += OnCommandCanExecutedChanged;

                // A command that is not an IMCommand is looked up through MCommand.Get to find one
                // carrying icon and tooltip data. If none is found, the icon and tooltip are left
                // unchanged.
                if (command is IMCommand) { icommand = (IMCommand)command; }
                else if (command != null) { icommand = MCommand.Get(command); }

                if (icommand != null)
                {
                    // When the IMCommand has no Icon, the Icon property keeps whatever value it
                    // had before.
                    if (icommand.Icon != null) { this.Icon = icommand.GetIcon(); }

                    this.ToolTip = new MUICommandToolTip() { DataContext = icommand };
                }

                // Binds one-way to the command's IsChecked property by path. A command without
                // such a property leaves the binding unresolved and IsChecked at false.
                BindingOperations.SetBinding(
                    this,
                    IsCheckedProperty,
                    new Binding() { Source = command, Path = new PropertyPath("IsChecked"), Mode = BindingMode.OneWay }
                );
            }
        }

        /// <summary>图标
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon",
            typeof(ImageSource),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Icon)
        );
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnIconChanged(e); }
        }
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>标题
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(object),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(null, OnPropertyChanged_Header)
        );
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnHeaderChanged(e); }
        }
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>状态
        /// </summary>
        public Enum_MenuBarSmallButtonStatus Status
        {
            get { return (Enum_MenuBarSmallButtonStatus)GetValue(StatusProperty); }
            protected set { SetValue(StatusProperty, value); }
        }
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
            "Status",
            typeof(Enum_MenuBarSmallButtonStatus),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(Enum_MenuBarSmallButtonStatus.Default, OnPropertyChanged_Status)
        );
        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnStatusChanged(e); }
        }
        /// <summary>
        /// Repaints from Status in two passes. The first sets the left or whole part (BD_0, BD_0_In
        /// and the text colour); the second sets the submenu part (BD_1, BD_1_In). It runs only
        /// when Status actually changes value. Brushes come from MenuBarButton's static fields, so
        /// colours changed by ApplyConfig appear on the next status change.
        /// </summary>
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // The toggle-down border gets the same brushes whatever the Status.
            BD_ToggleDown.BorderBrush = MenuBarButton.BorderBrush_ToggleDown;
            BD_ToggleDown.Background = MenuBarButton.Background_ToggleDown;

            switch (Status) {
                case Enum_MenuBarSmallButtonStatus.MainFocus:
                case Enum_MenuBarSmallButtonStatus.MouseOver:
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft: {
                        BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                        BD_0.Background = MenuBarButton.Background_MouseOver;

                        BD_0_In.BorderBrush = Brushes.White;
                        BD_0_In.Background = MenuBarButton.Light_MouseOver;

                        TB_0.Foreground = MenuBarButton.Foreground_MouseOver;
                        break;
                    }
                case Enum_MenuBarSmallButtonStatus.MouseDown:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft: {
                        BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseDown;
                        BD_0.Background = MenuBarButton.Background_MouseDown;

                        BD_0_In.BorderBrush = null;
                        BD_0_In.Background = MenuBarButton.Light_MouseDown;

                        TB_0.Foreground = MenuBarButton.Foreground_MouseDown;
                        break;
                    }
                // With the pointer over the right (submenu) part, the left part keeps only an
                // outline and a light fill, without its hover background. The second switch paints
                // BD_1 fully.
                case Enum_MenuBarSmallButtonStatus.MouseOverRight: {
                        BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                        BD_0.Background = Brushes.Transparent;

                        BD_0_In.BorderBrush = Brushes.White;
                        BD_0_In.Background = MenuBarButton.Light_MouseOver;

                        TB_0.Foreground = MenuBarButton.Foreground_MouseOver;
                        break;
                    }
                // Pressing on the right part leaves the left part in the same outlined look; the
                // pressed brushes go to BD_1 below.
                case Enum_MenuBarSmallButtonStatus.MouseDownRight: {
                        BD_0.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                        BD_0.Background = Brushes.Transparent;

                        BD_0_In.BorderBrush = Brushes.White;
                        BD_0_In.Background = MenuBarButton.Light_MouseOver;

                        TB_0.Foreground = MenuBarButton.Foreground_MouseOver;
                        break;
                    }
                // Default and Disabled both land here, which clears the left part's outline and
                // fill.
                default: {
                        BD_0.BorderBrush = null;
                        BD_0.Background = Brushes.Transparent;

                        BD_0_In.BorderBrush = null;
                        BD_0_In.Background = null;

                        TB_0.Foreground = MenuBarButton.Foreground_Default;
                        break;
                    }
            }

            switch (Status) {
                case Enum_MenuBarSmallButtonStatus.MouseOverRight: {
                        BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                        BD_1.Background = MenuBarButton.Background_MouseOver;

                        BD_1_In.BorderBrush = Brushes.White;
                        BD_1_In.Background = MenuBarButton.Light_MouseOver;
                        break;
                    }
                case Enum_MenuBarSmallButtonStatus.MouseDownRight: {
                        BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseDown;
                        BD_1.Background = MenuBarButton.Background_MouseDown;

                        BD_1_In.BorderBrush = null;
                        BD_1_In.Background = MenuBarButton.Light_MouseDown;
                        break;
                    }
                // Hovering or pressing the left part shows the right part outlined but without its
                // background, mirroring the right-side cases above.
                case Enum_MenuBarSmallButtonStatus.MouseOverLeft:
                case Enum_MenuBarSmallButtonStatus.MouseDownLeft: {
                        BD_1.BorderBrush = MenuBarButton.BorderBrush_MouseOver;
                        BD_1.Background = Brushes.Transparent;

                        BD_1_In.BorderBrush = Brushes.White;
                        BD_1_In.Background = MenuBarButton.Light_MouseOver;
                        break;
                    }
                default: {
                        BD_1.BorderBrush = null;
                        BD_1.Background = Brushes.Transparent;

                        BD_1_In.BorderBrush = null;
                        BD_1_In.Background = null;
                        break;
                    }
            }

            // Disabled differs from Default only in this reduced opacity.
            if (Status == Enum_MenuBarSmallButtonStatus.Disabled) { this.Opacity = 0.3; }
            else { this.Opacity = 1; }
        }

        /// <summary>是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked",
            typeof(bool),
            typeof(MenuBarSmallButton),
            new PropertyMetadata(false, OnPropertyChanged_IsChecked)
        );
        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSmallButton) { ((MenuBarSmallButton)d).OnIsCheckedChanged(e); }
        }
        protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>更新
        /// </summary>
        public void Update()
        {
            // Without a Tree nothing is laid out or re-derived, so Update does nothing until a
            // node is assigned.
            if (Tree == null) { return; }

            // A node with at least one child makes this a split button.
            bool hassubmenu = Tree.Children.Count() > 0;

            // With children, BD_0 and BD_0_In cover one column, leaving the second column for the
            // submenu part; without children they span both. The arrow is Hidden rather than
            // Collapsed, so it keeps its layout space.
            Grid.SetColumnSpan(this.BD_0, hassubmenu ? 1 : 2);
            Grid.SetColumnSpan(this.BD_0_In, hassubmenu ? 1 : 2);
            UI_Arrow.Visibility = hassubmenu ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

            // The checks run in priority order: disabled, then keyboard focus, then pointer
            // position, and the first match wins. For example, a focused button under a pressed
            // mouse reports MainFocus, not MouseDown.
            if (this.IsEnabled == false)
            {
                Status = Enum_MenuBarSmallButtonStatus.Disabled;
                return;
            }

            if (this.IsKeyboardFocusWithin) { Status = Enum_MenuBarSmallButtonStatus.MainFocus; return; }

            if (hassubmenu)
            {
                // For a split button, the part under the pointer picks the Left or Right status
                // and the left mouse button picks Over or Down. For example, the pointer over BD_1
                // with the button pressed gives MouseDownRight.
                if (BD_0.IsMouseOver || BD_0_In.IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDownLeft : Enum_MenuBarSmallButtonStatus.MouseOverLeft;
                    return;
                }
                else if (BD_1.IsMouseOver || BD_1_In.IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDownRight : Enum_MenuBarSmallButtonStatus.MouseOverRight;
                    return;
                }
                else { Status = Enum_MenuBarSmallButtonStatus.Default; return; }
            }
            else {
                // Without children, the whole control counts as one area.
                if (this.IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_MenuBarSmallButtonStatus.MouseDown : Enum_MenuBarSmallButtonStatus.MouseOver;
                    return;
                }
                else { Status = Enum_MenuBarSmallButtonStatus.Default; return; }
            }
        }

        /// <summary>重新加载图标
        /// </summary>
        public void ReloadIcon()
        {
            // Uses the same IMCommand lookup as OnCommandChanged. Here, though, a command with no
            // IMCommand sets the icon to null rather than leaving it.
            IMCommand icommand = null;
            if (Command is IMCommand) { icommand = (IMCommand)Command; }
            else if (Command != null) { icommand = MCommand.Get(Command); }
            Icon = icommand != null ? icommand.GetIcon() : null;
        }

        /// <summary>执行
        /// </summary>
        /// <param name="bykeyboard">是否由键盘按键触发</param>
        public void Execute(bool bykeyboard = false)
        {
            // Expects Tree to be set, since Tree.Children is read directly. The submenu opens when
            // the node has children and either the call comes from the keyboard or Status shows
            // the pointer on the right part. Every other case, including a click on the left part
            // of a split button, runs Command with a null parameter.
            if ((Tree.Children.Count() > 0) &&
                (bykeyboard || Status == Enum_MenuBarSmallButtonStatus.MouseOverRight || Status == Enum_MenuBarSmallButtonStatus.MouseDownRight)
            ) {
                // If no MenuBarSuit ancestor is found, nothing happens.
                WPFExtends.FindAncestor<MenuBarSuit>(this)?.OpenSubmenu(Tree, this);
            }
            else { if (Command != null) { Command.Execute(null); } }
        }

        /// <summary>应用字体配置
        /// </summary>
        public void ApplyConfig()
        {
            // Reads the MenuBar font units for the default, mouse-over and mouse-down states, and
            // a missing unit leaves the matching setting as it was. The foregrounds go into
            // MenuBarButton's static fields, so every button that reads them is affected once its
            // Status next changes. Only this button's TB_0 has the default unit applied directly.
            FontUnit unit;

            unit = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.MenuBar, Draverio.Common.UI.Fonts.Enum_FontStatus.Default];
            if (unit != null)
            {
                unit.Apply(TB_0, Draverio.Common.UI.Fonts.Enum_ApplyAttribute.All);
                MenuBarButton.Foreground_Default = unit.Foreground;
            }
            unit = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.MenuBar, Draverio.Common.UI.Fonts.Enum_FontStatus.MouseOver];
            if (unit != null) { MenuBarButton.Foreground_MouseOver = unit.Foreground; }
            unit = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.MenuBar, Draverio.Common.UI.Fonts.Enum_FontStatus.MouseDown];
            if (unit != null) { MenuBarButton.Foreground_MouseDown = unit.Foreground; }

            // The icon is reloaded and the arrow redrawn, because the arrow picks its colour from
            // the current theme each time it renders.
            ReloadIcon();
            UI_Arrow.InvalidateVisual();
        }

        /// <summary>
        /// Recomputes Status when the pointer crosses a part. Moving between BD_0 and BD_1 does not
        /// change IsMouseOver of the whole control, so OnPropertyChanged alone would miss it.
        /// </summary>
        private void UI_MouseEnterOrLeave(object sender, MouseEventArgs e) { Update(); }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Update();
        }
        /// <summary>
        /// Update runs before Execute so that Status reflects the part under the pointer at
        /// release. Execute reads Status to choose between the submenu and the command.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Update();
            Execute();
        }
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Update();
        }
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Update();
        }
        /// <summary>
        /// Arrow keys are marked handled, which stops WPF's own focus navigation from running, and
        /// movement is passed to the node with argument 0. Return executes through the keyboard
        /// path, which opens a submenu whenever the node has children. Other keys pass through.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            switch (e.Key) {
                case Key.Left: { e.Handled = true; Tree?.KeyboardFocusMoveLeft(0); return; }
                case Key.Right: { e.Handled = true; Tree?.KeyboardFocusMoveRight(0); return; }
                case Key.Up: { e.Handled = true; Tree?.KeyboardFocusMoveUp(0); return; }
                case Key.Down: { e.Handled = true; Tree?.KeyboardFocusMoveDown(0); return; }
                case Key.Return: { e.Handled = true; Execute(true); return; }
            }
        }
        /// <summary>
        /// Re-evaluates IsEnabled whenever the command reports a change, here calling CanExecute
        /// with a null parameter.
        /// </summary>
        private void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            this.IsEnabled = Command == null ? false : Command.CanExecute(null);
        }
        private void OnIMCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Changes to IsEnabled or IsMouseOver re-derive Status. This refreshes the look after
        /// CanExecute changes or after the pointer enters or leaves the whole control.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsEnabledProperty || e.Property == UIElement.IsMouseOverProperty) { Update(); }
        }
    }

    /// <summary>
    /// Small filled triangle drawn as the submenu arrow.
    /// </summary>
    internal class MeunBarSmallButtonArrow : UserControl
    {
        public MeunBarSmallButtonArrow()
        {
            this.Width = 6;
            this.Height = 3;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            StreamGeometry geo = new System.Windows.Media.StreamGeometry();
            Brush brush = Brushes.Black;

            // Black by default, white when the current theme has a dark background; a null theme
            // keeps black. The colour is chosen only at render time, so a theme switch shows only
            // after InvalidateVisual, which ApplyConfig calls.
            if (MUITheme.Now?.IsBackgroundDark ?? false) { brush = Brushes.White; }

            // A closed, filled figure through (0,0), (3,3) and (0,6), forming a triangle that
            // points toward +x.
            using (StreamGeometryContext geoctx = geo.Open()) {
                geoctx.BeginFigure(new Point(0, 0), true, true);
                geoctx.LineTo(new Point(3, 3), true, true);
                geoctx.LineTo(new Point(0, 6), true, true);
            }

            ctx.DrawGeometry(brush, null, geo);
        }
    }
}
