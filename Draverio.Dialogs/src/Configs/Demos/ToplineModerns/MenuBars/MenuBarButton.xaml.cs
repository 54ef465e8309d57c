/*
 * A WPF menu-bar button that mirrors a MenuBarTree node: attaching a node copies its name into
 * Header and its command into Command, and the command's CanExecute result drives IsEnabled.
 * Mouse, keyboard-focus and enabled changes all lead to Update, which picks an
 * Enum_MenuBarButtonStatus. A changed Status then repaints the top pair BD_0/BD_0_In, the bottom
 * pair BD_1/BD_1_In, the header foreground and the opacity. When the node has children, the button
 * splits into a top part and a bottom part that light up separately. The painting brushes are
 * static and shared by every instance; ApplyColor, ApplyConfig and Update(IAppConfig) replace them
 * from the app's color and font settings, and each button uses the new ones on its next status
 * change.
 */
using Draverio.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Draverio.Common.UI;
using Draverio.Common.Configs;
using System.ComponentModel;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// MenuBarButton.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarButton : UserControl
    {
        /// <summary>
        /// 边框画刷MouseOver
        /// </summary>
        public static Brush BorderBrush_MouseOver =
            new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(255, 221, 207, 155), 0),
                new GradientStop(Color.FromArgb(255, 207, 187, 137), 0.25),
                new GradientStop(Color.FromArgb(255, 193, 168, 119), 0.5),
                new GradientStop(Color.FromArgb(255, 197, 176, 128), 0.75),
                new GradientStop(Color.FromArgb(255, 221, 215, 188), 1),
            }, new Point(0, 0), new Point(0, 1));
        /// <summary>
        /// 背景色MouseOver
        /// </summary>
        public static Brush Background_MouseOver =
            new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(255, 255, 252, 219), 0),
                new GradientStop(Color.FromArgb(255, 255, 231, 144), 0.35),
                new GradientStop(Color.FromArgb(255, 255, 215, 80), 0.35),
                new GradientStop(Color.FromArgb(255, 255, 226, 130), 1),
            }, new Point(0, 0), new Point(0, 1));
        /// <summary>
        /// 高光色MouseOver
        /// </summary>
        public static Brush Light_MouseOver =
            new RadialGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(96, 240, 240, 240), 0),
                new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
            }) { RadiusX = 1, RadiusY = 2 };
        /// <summary>
        /// 边框MouseDown
        /// </summary>
        public static Brush BorderBrush_MouseDown =
            new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(255, 139, 118, 84), 0),
                new GradientStop(Color.FromArgb(0, 139, 118, 84), 1),
            }, new Point(0, 0), new Point(0, 1));
        /// <summary>
        /// 背景色MouseDown
        /// </summary>
        public static Brush Background_MouseDown =
            new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(255, 177, 144, 93), 0),
                new GradientStop(Color.FromArgb(255, 238, 180, 105), 0.08),
                new GradientStop(Color.FromArgb(255, 254, 180, 107), 0.15),
                new GradientStop(Color.FromArgb(255, 253, 165, 97), 0.35),
                new GradientStop(Color.FromArgb(255, 252, 145, 61), 0.35),
                new GradientStop(Color.FromArgb(255, 248, 180, 95), 1),
            }, new Point(0, 0), new Point(0, 1));
        /// <summary>
        /// 高光色MouseDown
        /// </summary>
        public static Brush Light_MouseDown =
            new RadialGradientBrush(new GradientStopCollection() {
                new GradientStop(Color.FromArgb(96, 240, 240, 240), 0),
                new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
            }) { RadiusX = 1, RadiusY = 2 };

        /// <summary>
        /// 应用颜色
        /// </summary>
        public static void ApplyColor()
        {
            // Gathers gradient colors from App.RS one stop at a time. A missing entry (through ?.)
            // or a non-solid brush (through as) yields null. Each brush is rebuilt only when every
            // stop it needs resolves; otherwise the current brush, initially the built-in default,
            // is kept. The fields are static, so the new brushes reach every button, but each
            // button paints with them only when its Status next changes.
            SolidColorBrush A = null, B = null, C = null, D = null, E = null, F;
            // MouseOver_BorderBrush
            A = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            B = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            D = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            E = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            F = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            // All five stops are required, so a single missing entry leaves the whole border
            // gradient as it was rather than mixing configured and default colors.
            if (A != null && B != null && D != null && E != null && F != null)
            {
                BorderBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection() {
                    new GradientStop(A.Color, 0),
                    new GradientStop(B.Color, 0.25),
                    new GradientStop(D.Color, 0.50),
                    new GradientStop(E.Color, 0.75),
                    new GradientStop(F.Color, 1),
                }, new Point(0, 0), new Point(0, 1));
            }
            // MouseOver_BackgroundBrush
            A = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            B = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            D = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            E = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            // Four colors, but the second and third share offset 0.35, giving a hard split. The
            // top 35% blends color 0 into color 1, then the gradient jumps to color 2 and blends
            // to color 3 at the bottom.
            if (A != null && B != null && D != null && E != null)
            {
                Background_MouseOver = new LinearGradientBrush(new GradientStopCollection() {
                    new GradientStop(A.Color, 0),
                    new GradientStop(B.Color, 0.35),
                    new GradientStop(D.Color, 0.35),
                    new GradientStop(E.Color, 1),
                }, new Point(0, 0), new Point(0, 1));
            }
            // MouseDown_BorderBrush
            A = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseDown, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            // Only Gradient0 is read. Its RGB is used for both stops, with alpha forced to 255 at
            // the top and 0 at the bottom, so the border fades out downward whatever alpha the
            // configured color had. For example, a configured (128,139,118,84) gives a top of
            // (255,139,118,84) and a bottom of (0,139,118,84).
            if (A != null)
            {
                BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection() {
                    new GradientStop(Color.FromArgb(255, A.Color.R, A.Color.G, A.Color.B), 0),
                    new GradientStop(Color.FromArgb(0, A.Color.R, A.Color.G, A.Color.B), 1),
                }, new Point(0, 0), new Point(0, 1));
            }
            // MouseDown_BackgroundBrush
            A = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            B = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            D = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            E = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            F = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            SolidColorBrush G = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            // Six stops are required. The fourth and fifth both sit at 0.35, producing the same
            // hard split as the mouse-over background.
            if (A != null && B != null && D != null && E != null && F != null && G != null)
            {
                Background_MouseDown = new LinearGradientBrush(new GradientStopCollection() {
                    new GradientStop(A.Color, 0),
                    new GradientStop(B.Color, 0.08),
                    new GradientStop(D.Color, 0.15),
                    new GradientStop(E.Color, 0.35),
                    new GradientStop(F.Color, 0.35),
                    new GradientStop(G.Color, 1),
                }, new Point(0, 0), new Point(0, 1));
            }
        }
        public MenuBarButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Header text colors per state. They are static, so calling ApplyConfig or
        /// Update(IAppConfig) on any one button changes them for all buttons.
        /// </summary>
        public static Brush Foreground_Default = Brushes.Black;
        public static Brush Foreground_MouseOver = Brushes.Black;
        public static Brush Foreground_MouseDown = Brushes.Black;

        /// <summary>
        /// MB节点对象
        /// </summary>
        public MenuBarTree Tree
        {
            set { SetValue(TreeProperty, value); }
            get { return (MenuBarTree)GetValue(TreeProperty); }
        }
        public static readonly DependencyProperty TreeProperty
            = DependencyProperty.Register("Tree", typeof(MenuBarTree), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Tree));
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton) ((MenuBarButton)d).OnTreeChanged(e);
        }
        /// <summary>
        /// Moves the button's hooks from the old node to the new one. The old node's View is
        /// cleared and both of its events are unsubscribed, so a replaced node no longer points at
        /// or updates this button.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree)
            {
                var t = (MenuBarTree)e.OldValue;
                t.View = null;
                t.Changed -= OnTreeNodeChanged;
                t.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                var t = (MenuBarTree)e.NewValue;
                t.View = this;
                t.Changed += OnTreeNodeChanged;
                t.PropertyChanged += OnTreeNodePropertyChanged;
                // Header and Command are copied once here. Afterwards, only Name changes are
                // followed, through OnTreeNodePropertyChanged.
                Header = t.Name;
                Command = t.Command;
            }
        }
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Reads the name from the current Tree rather than from the sender. Because OnTreeChanged
        /// unsubscribes the old node, only the attached node can raise this event.
        /// </summary>
        private void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(MenuBarTree.Name)))
            {
                Header = Tree.Name;
            }
        }

        public ICommand Command
        {
            set { SetValue(CommandProperty, value); }
            get { return (ICommand)GetValue(CommandProperty); }
        }
        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register("Command", typeof(ICommand), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Command));
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton) ((MenuBarButton)d).OnCommandChanged(e);
        }
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // Old and new commands are resolved the same way: an IMCommand is used directly, and
            // any other ICommand is looked up through MCommand.Get.
            IMCommand MC = null;
            if (e.OldValue is ICommand)
            {
                var ICmd = (ICommand)e.OldValue;
                // Unhooking from the old command stops its CanExecuteChanged from toggling this
                // button after a swap.
                ICmd.CanExecuteChanged -= OnCommandCanExecutedChanged;
                if (ICmd is IMCommand) MC = (IMCommand)ICmd;
                else if (ICmd != null) MC = MCommand.Get(ICmd);
                else MC = null;
            }
            if (e.NewValue is ICommand)
            {
                var ICmd = (ICommand)e.NewValue;
                ICmd.CanExecuteChanged += OnCommandCanExecutedChanged;
                if (ICmd is IMCommand) MC = (IMCommand)ICmd;
                else if (ICmd != null) MC = MCommand.Get(ICmd);
                else MC = null;
                if (MC != null)
                {
                    // The icon is replaced only when the resolved command has one. The tooltip
                    // receives the resolved command as its DataContext.
                    if (MC.Icon != null) Icon = MC.GetIcon();
                    ToolTip = new MUICommandToolTip() { DataContext = MC };
                }
            }
            // Sets the starting enabled state: CanExecute is queried with Tag as its parameter,
            // and a null Command yields false, disabling the button. The IsEnabled change then
            // reaches Update through OnPropertyChanged.
            IsEnabled = Command?.CanExecute(Tag) ?? false;
        }

        public ImageSource Icon
        {
            set { SetValue(IconProperty, value); }
            get { return (ImageSource)GetValue(IconProperty); }
        }
        public static readonly DependencyProperty IconProperty
            = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Icon));
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton) ((MenuBarButton)d).OnIconChanged(e);
        }
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public object Header
        {
            set { SetValue(HeaderProperty, value); }
            get { return GetValue(HeaderProperty); }
        }
        public static readonly DependencyProperty HeaderProperty
            = DependencyProperty.Register("Header", typeof(object), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Header));
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton) ((MenuBarButton)d).OnHeaderChanged(e);
        }
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public Enum_MenuBarButtonStatus Status
        {
            get { return (Enum_MenuBarButtonStatus)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// Defaults to Default. WPF calls the change callback only when the value actually differs,
        /// so setting the same status twice does not repaint.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(Enum_MenuBarButtonStatus), typeof(MenuBarButton), new PropertyMetadata(Enum_MenuBarButtonStatus.Default, OnPropertyChanged_Status));
        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton) ((MenuBarButton)d).OnStatusChanged(e);
        }
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Paints the top pair first. Trace for MouseOverBottom: the top part gets a hover
            // border on a transparent background, the bottom part gets the full hover look, and
            // the header gets the mouse-over foreground.
            switch (Status)
            {
                // Default, Disabled and any unlisted value clear the top part. Its background is
                // Transparent rather than null, which keeps it hit-testable for the IsMouseOver
                // checks in Update.
                case Enum_MenuBarButtonStatus.Default:
                case Enum_MenuBarButtonStatus.Disabled:
                default:
                    BD_0.BorderBrush = null;
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = null;
                    break;
                case Enum_MenuBarButtonStatus.MouseOver:
                case Enum_MenuBarButtonStatus.MouseOverTop:
                // MainFocus, set while keyboard focus is inside the button, reuses the full
                // mouse-over look on the top part.
                case Enum_MenuBarButtonStatus.MainFocus:
                    BD_0.BorderBrush = BorderBrush_MouseOver;
                    BD_0.Background = Background_MouseOver;
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = Light_MouseOver;
                    break;
                case Enum_MenuBarButtonStatus.MouseDown:
                case Enum_MenuBarButtonStatus.MouseDownTop:
                    BD_0.BorderBrush = BorderBrush_MouseDown;
                    BD_0.Background = Background_MouseDown;
                    BD_0_In.BorderBrush = null;
                    BD_0_In.Background = Light_MouseDown;
                    break;
                // While the bottom part is hovered or pressed, the top part keeps only an outline
                // and highlight, so both parts read as one button with the bottom active.
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    BD_0.BorderBrush = BorderBrush_MouseOver;
                    BD_0.Background = Brushes.Transparent;
                    BD_0_In.BorderBrush = Brushes.White;
                    BD_0_In.Background = Light_MouseOver;
                    break;
            }
            // Bottom pair: only the two Bottom statuses fill it, and the Top statuses give it an
            // outline only. Every other status, MainFocus included, clears it.
            switch (Status)
            {
                case Enum_MenuBarButtonStatus.Default:
                case Enum_MenuBarButtonStatus.Disabled:
                case Enum_MenuBarButtonStatus.MouseDown:
                case Enum_MenuBarButtonStatus.MouseOver:
                default:
                    BD_1.BorderBrush = null;
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = null;
                    break;
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                    BD_1.BorderBrush = BorderBrush_MouseOver;
                    BD_1.Background = Background_MouseOver;
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = Light_MouseOver;
                    break;
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    BD_1.BorderBrush = BorderBrush_MouseDown;
                    BD_1.Background = Background_MouseDown;
                    BD_1_In.BorderBrush = null;
                    BD_1_In.Background = Light_MouseDown;
                    break;
                case Enum_MenuBarButtonStatus.MouseOverTop:
                case Enum_MenuBarButtonStatus.MouseDownTop:
                    BD_1.BorderBrush = BorderBrush_MouseOver;
                    BD_1.Background = Brushes.Transparent;
                    BD_1_In.BorderBrush = Brushes.White;
                    BD_1_In.Background = Light_MouseOver;
                    break;
            }
            // The Top statuses and MainFocus fall to default here, so the header keeps the default
            // foreground while only the top part is hovered or pressed.
            switch (Status)
            {
                case Enum_MenuBarButtonStatus.MouseDown:
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    UI_Header.Foreground = Foreground_MouseDown;
                    break;
                case Enum_MenuBarButtonStatus.MouseOver:
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                    UI_Header.Foreground = Foreground_MouseOver;
                    break;
                default:
                    UI_Header.Foreground = Foreground_Default;
                    break;
            }
            // Disabled is shown by dimming the whole control to 30% opacity; every other status
            // restores full opacity.
            if (Status == Enum_MenuBarButtonStatus.Disabled) Opacity = 0.3;
            else Opacity = 1;
        }
        /// <summary>
        /// Recomputes Status from the live input state, in priority order: disabled, then keyboard
        /// focus inside the button, then mouse position and left-button state. Mouse, focus and
        /// property-change handlers all call it, and OnPropertyChanged re-runs it on IsEnabled or
        /// IsMouseOver changes, so it must not set those two properties itself.
        /// </summary>
        public void Update()
        {
            // A null Tree makes the lifted comparison null > 0, which is false. A button without a
            // node therefore behaves like one without a submenu.
            var HasMenu = Tree?.Children.Count() > 0;
            // Hidden rather than Collapsed keeps the arrow's layout space reserved whether or not
            // children exist.
            UI_Arrow.Visibility = HasMenu ? Visibility.Visible : Visibility.Hidden;
            // Without children, the top pair spans both grid rows and covers the whole button.
            // With children it takes one row, leaving the other to BD_1.
            Grid.SetRowSpan(BD_0, HasMenu ? 1 : 2);
            Grid.SetRowSpan(BD_0_In, HasMenu ? 1 : 2);
            // Disabled wins over every other state, so a focused or hovered disabled button still
            // shows dimmed.
            if (!IsEnabled)
            {
                Status = Enum_MenuBarButtonStatus.Disabled;
                return;
            }
            if (IsKeyboardFocusWithin)
            {
                Status = Enum_MenuBarButtonStatus.MainFocus;
                return;
            }
            // With a submenu, the top and bottom parts are tested separately. For example,
            // hovering BD_1 with the left button held gives MouseDownBottom, which paints the
            // bottom part pressed and outlines the top.
            if (HasMenu)
            {
                if (BD_0.IsMouseOver || BD_0_In.IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarButtonStatus.MouseDownTop :
                        Enum_MenuBarButtonStatus.MouseOverTop;
                }
                else if (BD_1.IsMouseOver || BD_1_In.IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarButtonStatus.MouseDownBottom :
                        Enum_MenuBarButtonStatus.MouseOverBottom;
                }
                else
                {
                    Status = Enum_MenuBarButtonStatus.Default;
                }
            }
            else
            {
                // Without a submenu, the whole control is one target and uses the statuses without
                // Top or Bottom.
                if (IsMouseOver)
                {
                    Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ?
                        Enum_MenuBarButtonStatus.MouseDown :
                        Enum_MenuBarButtonStatus.MouseOver;
                }
                else
                {
                    Status = Enum_MenuBarButtonStatus.Default;
                }
            }
        }
        /// <summary>
        /// Unlike OnCommandChanged, this always overwrites Icon. A null Command or a null lookup
        /// result clears it, and GetIcon's result is used even when it is null.
        /// </summary>
        public void ReloadIcon()
        {
            IMCommand MC = null;
            if (Command is IMCommand) MC = (IMCommand)Command;
            else if (Command != null) MC = MCommand.Get(Command);
            Icon = MC?.GetIcon();
        }
        public void Execute(bool bykeyboard = false)
        {
        }
        /// <summary>
        /// Loads the menu-bar font settings from App.FS. The default font is applied in full to
        /// UI_Header, and the three foregrounds are stored in the shared static fields. A missing
        /// entry keeps the previous value. OnStatusChanged uses the stored foregrounds on the next
        /// status change.
        /// </summary>
        public void ApplyConfig()
        {
            var A = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Default];
            if (A != null)
            {
                A.Apply(UI_Header, Enum_ApplyAttribute.All);
                Foreground_Default = A.Foreground;
            }
            A = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver];
            if (A != null)
            {
                Foreground_MouseOver = A.Foreground;
            }
            A = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown];
            if (A != null)
            {
                Foreground_MouseDown = A.Foreground;
            }
            ReloadIcon();
            // Forces the arrow to redraw after the settings change.
            UI_Arrow.InvalidateVisual();
        }
        /// <summary>
        /// Performs the same steps as ApplyConfig, but reads fonts from the given configuration
        /// instead of App.FS. It still writes the shared static foregrounds, so it affects every
        /// button.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            var A = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Default);
            if (A != null)
            {
                A.Apply(UI_Header, Enum_ApplyAttribute.All);
                Foreground_Default = A.Foreground;
            }
            A = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver);
            if (A != null)
            {
                Foreground_MouseOver = A.Foreground;
            }
            A = cfg.GetFont(Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown);
            if (A != null)
            {
                Foreground_MouseDown = A.Foreground;
            }
            ReloadIcon();
            UI_Arrow.InvalidateVisual();
        }
        /// <summary>
        /// Shared handler for mouse enter and leave; re-running Update lets the highlight follow
        /// the pointer.
        /// </summary>
        private void UI_MouseEnterOrLeave(object sender, MouseEventArgs e)
        {
            Update();
        }
        /// <summary>
        /// Status is recomputed before Execute, so the pressed look is set first. A mouse press
        /// passes bykeyboard as false, while the Return key passes true.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Update();
            Execute();
        }
        /// <summary>
        /// Re-evaluates after release so that the pressed look reverts to the hover look.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Update();
        }
        /// <summary>
        /// Gaining or losing keyboard focus switches between MainFocus and the mouse-based
        /// statuses.
        /// </summary>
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
        /// Arrow keys are marked handled before the Tree is asked to move focus, so no later
        /// handler processes them. With no Tree they are still consumed. Return runs Execute(true),
        /// and other keys pass through untouched.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case Key.Left:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveLeft();
                    break;
                case Key.Right:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveRight();
                    break;
                case Key.Up:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveUp();
                    break;
                case Key.Down:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveDown();
                    break;
                case Key.Return:
                    e.Handled = true;
                    Execute(true);
                    break;
            }
        }
        /// <summary>
        /// Runs whenever the attached command raises CanExecuteChanged. CanExecute is queried with
        /// a null parameter, and a null Command disables the button.
        /// </summary>
        private void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            IsEnabled = Command?.CanExecute(null) ?? false;
        }
        /// <summary>
        /// IsEnabled and IsMouseOver changes re-run Update. IsMouseOver covers the whole control,
        /// so entering or leaving it refreshes the status.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsEnabledProperty || e.Property == IsMouseOverProperty)
            {
                Update();
            }
        }
    }
}
