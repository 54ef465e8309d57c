/*
 * Draws and drives one button of a menu bar that is bound to a MenuBarTree node, copying the
 * node's Name and Command into Header and Command. Pointer, focus and enable changes all go
 * through Update, which picks an Enum_MenuBarButtonStatus. The Status change callback then
 * repaints the borders and header text from a set of static brushes that every button shares. When
 * the node has children, the button splits in two: the top part runs the command and the bottom
 * part opens the submenu through the ancestor MenuBarSuit. ApplyColor and ApplyConfig overwrite
 * those shared brushes from theme lookups.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// MenuBarButton.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarButton : UserControl
    {
        #region 颜色

        /// <summary>
        /// Border used for the toggled-down look. It is half-transparent grey (alpha 192), so it
        /// shows over both light and dark backgrounds.
        /// </summary>
        public static Brush BorderBrush_ToggleDown = new SolidColorBrush(Color.FromArgb(192, 128, 128, 128));

        /// <summary>
        /// Chosen again on every read. A dark theme gets the pale tint and a light theme the dark
        /// tint. When MUITheme.Now is null, the light variant is used.
        /// </summary>
        public static Brush Background_ToggleDown => (MUITheme.Now?.IsBackgroundDark ?? false) ? Background_ToggleDown_Dark : Background_ToggleDown_Light;
        /// <summary>
        /// Light-theme tint at alpha 64. The dark variant below uses alpha 128.
        /// </summary>
        public static Brush Background_ToggleDown_Light = new SolidColorBrush(Color.FromArgb(64, 99, 97, 46));
        public static Brush Background_ToggleDown_Dark = new SolidColorBrush(Color.FromArgb(128, 242, 244, 199));

        /// <summary>
        /// Default hover border: a five-stop vertical gradient at 0, 0.25, 0.5, 0.75 and 1.
        /// ApplyColor can replace it with theme colours placed at the same offsets.
        /// </summary>
        public static Brush BorderBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(255, 221, 207, 155), 0.00f),
            new GradientStop(Color.FromArgb(255, 207, 187, 137), 0.25f),
            new GradientStop(Color.FromArgb(255, 193, 168, 119), 0.50f),
            new GradientStop(Color.FromArgb(255, 197, 176, 128), 0.75f),
            new GradientStop(Color.FromArgb(255, 221, 215, 188), 1.00f)
        }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

        /// <summary>
        /// Two stops share offset 0.35, which gives a hard split instead of a blend. The top 35%
        /// fades from the first colour to the second, then the fill jumps straight to the third
        /// colour and fades to the fourth at the bottom.
        /// </summary>
        public static Brush Background_MouseOver = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(255, 255, 252, 219), 0.00f),
            new GradientStop(Color.FromArgb(255, 255, 231, 144), 0.35f),
            new GradientStop(Color.FromArgb(255, 255, 215, 80), 0.35f),
            new GradientStop(Color.FromArgb(255, 255, 226, 130), 1.00f)
        }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

        /// <summary>
        /// Inner glow drawn on BD_0_In/BD_1_In. It is centred (default centre 0.5,0.5) and fades
        /// from alpha 96 to fully transparent at 60% of the radius. The vertical radius is twice
        /// the horizontal one, which stretches the glow top to bottom.
        /// </summary>
        public static Brush Light_MouseOver = new RadialGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(96, 240, 240, 240), 0.00f),
            new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.60f),
        }) { RadiusX = 1.0, RadiusY = 2.0 };

        /// <summary>
        /// Pressed border: the same RGB fades from opaque at the top to alpha 0 at the bottom, so
        /// the lower edge of the border vanishes.
        /// </summary>
        public static Brush BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(255, 139, 118, 84), 0.00f),
            new GradientStop(Color.FromArgb(0, 139, 118, 84), 1.00f),
        }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

        /// <summary>
        /// Pressed fill with six stops. As in the hover fill, two stops at 0.35 make a sharp band
        /// edge, and the 0.08 and 0.15 stops shade the top rim.
        /// </summary>
        public static Brush Background_MouseDown = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(255, 177, 144,  93), 0.00f),
            new GradientStop(Color.FromArgb(255, 238, 180, 105), 0.08f),
            new GradientStop(Color.FromArgb(255, 254, 180, 107), 0.15f),
            new GradientStop(Color.FromArgb(255, 253, 165,  97), 0.35f),
            new GradientStop(Color.FromArgb(255, 252, 145,  61), 0.35f),
            new GradientStop(Color.FromArgb(255, 248, 180,  95), 1.00f),
        }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

        public static Brush Light_MouseDown = new RadialGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(96, 240, 240, 240), 0.00f),
            new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.60f),
        }) { RadiusX = 1.0, RadiusY = 2.0 };

        /// <summary>
        /// Header text colours for each state. ApplyConfig replaces them from font settings. They
        /// are static, so a change affects every button.
        /// </summary>
        public static Brush Foreground_Default = Brushes.Black;
        public static Brush Foreground_MouseOver = Brushes.Black;
        public static Brush Foreground_MouseDown = Brushes.Black;

        /// <summary>
        /// Rebuilds the hover and pressed gradients from colours looked up in App.RS. Each brush is
        /// replaced only when every stop it needs resolves to a SolidColorBrush; otherwise the
        /// previous brush is kept. Buttons that already exist pick up the new brushes only when
        /// their Status next changes, because OnStatusChanged is where the fields are read.
        /// </summary>
        public static void ApplyColor()
        {
            SolidColorBrush brush0 = null;
            SolidColorBrush brush1 = null;
            SolidColorBrush brush2 = null;
            SolidColorBrush brush3 = null;
            SolidColorBrush brush4 = null;
            SolidColorBrush brush5 = null;
            // Lookups use ?. and "as", so a missing entry or a brush that is not a SolidColorBrush
            // becomes null instead of throwing.
            brush0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            brush1 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            brush2 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            brush3 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            brush4 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            // All five stops are required. If one is missing, the whole hover border stays as it
            // was, rather than being rebuilt from mixed defaults.
            if (brush0 != null && brush1 != null && brush2 != null && brush3 != null && brush4 != null)
            {
                BorderBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(brush0.Color, 0.00f),
                    new GradientStop(brush1.Color, 0.25f),
                    new GradientStop(brush2.Color, 0.50f),
                    new GradientStop(brush3.Color, 0.75f),
                    new GradientStop(brush4.Color, 1.00f)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                // Freezing makes the new brush read-only and shareable across every button.
                BorderBrush_MouseOver.Freeze();
            }
            // The hover fill needs only four colours. The hard edge at 0.35 is kept by placing the
            // second and third colours at the same offset.
            brush0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            brush1 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            brush2 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            brush3 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            if (brush0 != null && brush1 != null && brush2 != null && brush3 != null)
            {
                Background_MouseOver = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(brush0.Color, 0.00f),
                    new GradientStop(brush1.Color, 0.35f),
                    new GradientStop(brush2.Color, 0.35f),
                    new GradientStop(brush3.Color, 1.00f)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                Background_MouseOver.Freeze();
            }
            // Only the first gradient colour is read for the pressed border. Its alpha is ignored,
            // and the brush is rebuilt from 255 down to 0. For example, (139,118,84) gives an
            // opaque top fading to a transparent bottom.
            brush0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseDown, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            if (brush0 != null)
            {
                BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255, brush0.Color.R, brush0.Color.G, brush0.Color.B), 0.00f),
                    new GradientStop(Color.FromArgb(0, brush0.Color.R, brush0.Color.G, brush0.Color.B), 1.00f),
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                BorderBrush_MouseDown.Freeze();
            }
            // The pressed fill needs all six colours, which map to offsets 0, 0.08, 0.15, 0.35,
            // 0.35 and 1 as in the default brush.
            brush0 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            brush1 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            brush2 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            brush3 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            brush4 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            brush5 = App.RS[Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown, Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            if (brush0 != null && brush1 != null && brush2 != null && brush3 != null && brush4 != null && brush5 != null)
            {
                Background_MouseDown = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(brush0.Color, 0.00f),
                    new GradientStop(brush1.Color, 0.08f),
                    new GradientStop(brush2.Color, 0.15f),
                    new GradientStop(brush3.Color, 0.35f),
                    new GradientStop(brush4.Color, 0.35f),
                    new GradientStop(brush5.Color, 1.00f)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                Background_MouseDown.Freeze();
            }
        }

        #endregion

        #region 构造

        /// <summary>
        /// Freezes every default brush once, before any instance exists, so the shared brushes
        /// cannot be changed through a button.
        /// </summary>
        static MenuBarButton()
        {
            BorderBrush_ToggleDown.Freeze();
            Background_ToggleDown_Light.Freeze();
            Background_ToggleDown_Dark.Freeze();
            Background_ToggleDown.Freeze();
            BorderBrush_MouseOver.Freeze();
            Background_MouseOver.Freeze();
            Light_MouseOver.Freeze();
            BorderBrush_MouseDown.Freeze();
            Background_MouseDown.Freeze();
            Light_MouseDown.Freeze();
            Foreground_Default.Freeze();
            Foreground_MouseOver.Freeze();
            Foreground_MouseDown.Freeze();
        }

        public MenuBarButton()
        {
            this.InitializeComponent();
            this.HighestOptimize(true);
        }

        #endregion

        #region 属性

        /// <summary>
        /// The menu node this button shows. Setting it hooks the node to this view and fills Header
        /// and Command.
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register
            ("Tree", typeof(MenuBarTree), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Tree));

        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnTreeChanged(e);
        }

        /// <summary>
        /// Detaches from the old node before attaching to the new one. This clears the old node's
        /// View and removes both handlers, so a node that is swapped out no longer drives this
        /// button. Setting null only detaches.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree old)
            {
                old.View = null;
                old.Changed -= OnTreeNodeChanged;
                old.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is MenuBarTree now)
            {
                now.View = this;
                now.Changed += OnTreeNodeChanged;
                now.PropertyChanged += OnTreeNodePropertyChanged;
                // Name and Command are copied once here. Later edits arrive through
                // OnTreeNodePropertyChanged.
                Header = now.Name;
                Command = now.Command;
            }
            // Runs even when the new value is null. Update then returns early without changing
            // Status.
            Update();
        }

        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        { }

        /// <summary>
        /// Keeps Header and Command in step when the bound node renames itself or swaps its
        /// command. Other property names are ignored.
        /// </summary>
        private void OnTreeNodePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(MenuBarTree.Name): Header = Tree.Name; break;
                case nameof(MenuBarTree.Command): Command = Tree.Command; break;
            }
        }

        /// <summary>
        /// Setting Command rewires the enable state, the icon, the tooltip and the IsChecked
        /// binding in OnCommandChanged.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register
            ("Command", typeof(System.Windows.Input.ICommand), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Command));

        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnCommandChanged(e);
        }

        /// <summary>
        /// Moves every link from the old command to the new one. It unsubscribes CanExecuteChanged,
        /// drops the IsChecked binding and resets IsChecked to false, then subscribes and binds to
        /// the new command.
        /// </summary>
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand oldspec = null;
            IMCommand newspec = null;
            if (e.OldValue is System.Windows.Input.ICommand old)
            {
                // Removing the handler stops a replaced command from still toggling this button's
                // IsEnabled.
                old.CanExecuteChanged -= OnCommandCanExecutedChanged;
                // The old spec is resolved the same way as the new one, through MCommand.Get, but
                // it is not used afterwards.
                if (old is IMCommand)
                    oldspec = (IMCommand)old;
                else
                    oldspec = MCommand.Get(old);
                // The binding is cleared before resetting to false. Otherwise the local value and
                // the binding would conflict, and a command with no IsChecked would leave the
                // button checked.
                BindingOperations.ClearBinding(this, IsCheckedProperty);
                IsChecked = false;
            }
            if (e.NewValue is System.Windows.Input.ICommand now)
            {
                now.CanExecuteChanged += OnCommandCanExecutedChanged;
                if (now is IMCommand)
                    newspec = (IMCommand)now;
                else
                    newspec = MCommand.Get(now);
                // When no spec is found, Icon and ToolTip keep their previous values.
                if (newspec != null)
                {
                    if (newspec.Icon != null)
                        Icon = newspec.GetIcon();
                    ToolTip = new MUICommandToolTip() { DataContext = newspec };
                }
                // One-way binding to a property named IsChecked on the command object itself. If
                // the command has no such property, the binding fails and IsChecked keeps its
                // default of false.
                BindingOperations.SetBinding(this, MenuBarButton.IsCheckedProperty, new Binding(nameof(MenuBarButton.IsChecked))
                {
                    Source = now,
                    Mode = BindingMode.OneWay
                });
            }
            // Passes Tag to CanExecute here, while OnCommandCanExecutedChanged passes null.
            // Setting IsEnabled also triggers Update through OnPropertyChanged.
            IsEnabled = Command?.CanExecute(Tag) ?? false;
        }

        /// <summary>
        /// Usually filled from the command spec in OnCommandChanged or ReloadIcon, and cleared to
        /// null by ReloadIcon when there is no spec.
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register
            ("Icon", typeof(ImageSource), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Icon));

        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnIconChanged(e);
        }

        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Shown content; normally the node's Name.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register
            ("Header", typeof(object), typeof(MenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Header));

        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnHeaderChanged(e);
        }

        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Visual state computed by Update. Each real change re-runs OnStatusChanged, but setting
        /// the same value again does not repaint.
        /// </summary>
        public Enum_MenuBarButtonStatus Status
        {
            get { return (Enum_MenuBarButtonStatus)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register
            ("Status", typeof(Enum_MenuBarButtonStatus), typeof(MenuBarButton), new PropertyMetadata(Enum_MenuBarButtonStatus.Default, OnPropertyChanged_Status));

        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnStatusChanged(e);
        }

        /// <summary>
        /// Repaints from the static brush fields in three passes: the top border pair BD_0/BD_0_In,
        /// the bottom pair BD_1/BD_1_In, and the header foreground. Opacity is set last.
        /// </summary>
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // The toggle-down border is refreshed on every change, so a theme switch between light
            // and dark backgrounds appears here on the next status change.
            BD_ToggleDown.BorderBrush = BorderBrush_ToggleDown;
            BD_ToggleDown.Background = Background_ToggleDown;
            // Top part. The plain over/down states and the Top states light it fully. The Bottom
            // states give it only a border and glow with a transparent fill, showing that the
            // whole button is active while the bottom part is the one being targeted. Default,
            // Disabled and any other value clear it.
            switch (Status)
            {
                default: BD_0.BorderBrush = null; BD_0.Background = Brushes.Transparent; BD_0_In.BorderBrush = null; BD_0_In.Background = null; break;
                case Enum_MenuBarButtonStatus.MouseOver:
                case Enum_MenuBarButtonStatus.MouseOverTop:
                case Enum_MenuBarButtonStatus.MainFocus:
                    BD_0.BorderBrush = BorderBrush_MouseOver; BD_0.Background = Background_MouseOver; BD_0_In.BorderBrush = Brushes.White; BD_0_In.Background = Light_MouseOver; break;
                case Enum_MenuBarButtonStatus.MouseDown:
                case Enum_MenuBarButtonStatus.MouseDownTop:
                    BD_0.BorderBrush = BorderBrush_MouseDown; BD_0.Background = Background_MouseDown; BD_0_In.BorderBrush = null; BD_0_In.Background = Light_MouseDown; break;
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    BD_0.BorderBrush = BorderBrush_MouseOver; BD_0.Background = Brushes.Transparent; BD_0_In.BorderBrush = Brushes.White; BD_0_In.Background = Light_MouseOver; break;
            }
            // Bottom part, the mirror of the first switch. Bottom states fill BD_1, Top states
            // only outline it, and every other state, including plain MouseOver and MainFocus,
            // leaves it clear.
            switch (Status)
            {
                default: BD_1.BorderBrush = null; BD_1.Background = Brushes.Transparent; BD_1_In.BorderBrush = null; BD_1_In.Background = null; break;
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                    BD_1.BorderBrush = BorderBrush_MouseOver; BD_1.Background = Background_MouseOver; BD_1_In.BorderBrush = Brushes.White; BD_1_In.Background = Light_MouseOver; break;
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    BD_1.BorderBrush = BorderBrush_MouseDown; BD_1.Background = Background_MouseDown; BD_1_In.BorderBrush = null; BD_1_In.Background = Light_MouseDown; break;
                case Enum_MenuBarButtonStatus.MouseOverTop:
                case Enum_MenuBarButtonStatus.MouseDownTop:
                    BD_1.BorderBrush = BorderBrush_MouseOver; BD_1.Background = Brushes.Transparent; BD_1_In.BorderBrush = Brushes.White; BD_1_In.Background = Light_MouseOver; break;
            }
            // Only MouseOver/MouseOverBottom and MouseDown/MouseDownBottom change the text colour.
            // The Top states and MainFocus keep Foreground_Default.
            switch (Status)
            {
                default: UI_Header.Foreground = Foreground_Default; break;
                case Enum_MenuBarButtonStatus.MouseOver:
                case Enum_MenuBarButtonStatus.MouseOverBottom:
                    UI_Header.Foreground = Foreground_MouseOver; break;
                case Enum_MenuBarButtonStatus.MouseDown:
                case Enum_MenuBarButtonStatus.MouseDownBottom:
                    UI_Header.Foreground = Foreground_MouseDown; break;
            }
            // Disabled is shown only by fading the whole control to 30% opacity. The switches
            // above treat it as Default.
            if (Status == Enum_MenuBarButtonStatus.Disabled)
                Opacity = 0.3;
            else
                Opacity = 1.0;
        }

        /// <summary>
        /// Normally driven by the one-way binding to the command set in OnCommandChanged.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register
            ("IsChecked", typeof(bool), typeof(MenuBarButton), new PropertyMetadata(false, OnPropertyChanged_IsChecked));

        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarButton menubarbutton)
                menubarbutton.OnIsCheckedChanged(e);
        }

        protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region 方法
        #region 功能

        /// <summary>
        /// Derives Status from the current state. The priority is: disabled, then keyboard focus
        /// inside the control, then the part under the pointer, otherwise Default. It does nothing
        /// while Tree is null.
        /// </summary>
        public void Update()
        {
            if (Tree == null)
                return;
            // A node with at least one child makes the button split into a top part (command) and
            // a bottom part (submenu arrow).
            bool st = Tree.Children.Count() > 0;
            UI_Arrow.Visibility = st ? Visibility.Visible : Visibility.Hidden;
            // With children, BD_0 covers only the first row and BD_1 takes the second. Without
            // children, BD_0 spans both rows, so one border covers the whole button.
            Grid.SetRowSpan(BD_0, st ? 1 : 2);
            Grid.SetRowSpan(BD_0_In, st ? 1 : 2);
            if (!IsEnabled)
                Status = Enum_MenuBarButtonStatus.Disabled;
            else if (IsKeyboardFocusWithin)
                Status = Enum_MenuBarButtonStatus.MainFocus;
            else if (st)
            {
                // Split mode tests the two parts separately, because the control's own IsMouseOver
                // stays true while the pointer moves between them. A pressed left button turns
                // Over into Down for that part.
                if (BD_0.IsMouseOver || BD_0_In.IsMouseOver)
                    Status = System.Windows.Input.Mouse.PrimaryDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed ? Enum_MenuBarButtonStatus.MouseDownTop : Enum_MenuBarButtonStatus.MouseOverTop;
                else if (BD_1.IsMouseOver || BD_1_In.IsMouseOver)
                    Status = System.Windows.Input.Mouse.PrimaryDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed ? Enum_MenuBarButtonStatus.MouseDownBottom : Enum_MenuBarButtonStatus.MouseOverBottom;
                else
                    Status = Enum_MenuBarButtonStatus.Default;
            }
            else
            {
                // Without children, hovering anywhere on the control counts, and the result is
                // only MouseOver or MouseDown.
                if (IsMouseOver)
                    Status = System.Windows.Input.Mouse.PrimaryDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed ? Enum_MenuBarButtonStatus.MouseDown : Enum_MenuBarButtonStatus.MouseOver;
                else
                    Status = Enum_MenuBarButtonStatus.Default;
            }
        }

        /// <summary>
        /// Re-resolves the icon from the current command. Unlike OnCommandChanged, it sets Icon to
        /// null when no command or spec is found.
        /// </summary>
        public void ReloadIcon()
        {
            IMCommand spec = null;
            if (Command is IMCommand)
                spec = (IMCommand)Command;
            else if (Command != null)
                spec = MCommand.Get(Command);
            Icon = spec?.GetIcon();
        }

        /// <summary>
        /// With children, the submenu opens instead of the command when the call comes from the
        /// keyboard or the pointer is on the bottom part. In every other case the command runs with
        /// a null parameter. This relies on Status having been updated before the call.
        /// </summary>
        public void Execute(bool bykeyboard = false)
        {
            if (Tree.Children.Count() > 0)
            {
                // The submenu opens through the nearest MenuBarSuit ancestor. If there is none,
                // the call returns without doing anything.
                var menubarsuit = this.FindAncestor<MenuBarSuit>();
                if (bykeyboard || Status == Enum_MenuBarButtonStatus.MouseOverBottom || Status == Enum_MenuBarButtonStatus.MouseDownBottom)
                {
                    menubarsuit?.OpenSubmenu(Tree, this);
                    return;
                }
            }
            // This path is also taken with children when the top part is clicked, so a split
            // button runs its own command from the top.
            Command?.Execute(null);
        }

        /// <summary>
        /// Applies the MenuBar_Modern font to the header and copies each state's foreground into
        /// the static fields. A missing font entry leaves that colour unchanged. The new colours
        /// show on the next Status change.
        /// </summary>
        public void ApplyConfig()
        {
            FontUnit font = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.Default];
            if (font != null)
            {
                font.Apply(UI_Header);
                // These assignments write static fields, so one button's ApplyConfig changes the
                // text colours used by every button.
                Foreground_Default = font.Foreground;
            }
            font = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseOver];
            if (font != null)
            {
                Foreground_MouseOver = font.Foreground;
            }
            font = App.FS[Enum_FontUsage.MenuBar_Modern, Enum_FontStatus.MouseDown];
            if (font != null)
            {
                Foreground_MouseDown = font.Foreground;
            }
            // The icon is reloaded and the arrow redrawn so that they pick up the new settings as
            // well.
            ReloadIcon();
            UI_Arrow.InvalidateVisual();
        }

        #endregion 功能
        #region 回调

        /// <summary>
        /// Update is needed on entering or leaving a part, because moving between the top and
        /// bottom parts does not change the control's IsMouseOver.
        /// </summary>
        private void UI_MouseEnterOrLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Update runs before Execute so that Status shows whether the bottom part was pressed.
        /// Execute reads that to decide between opening the submenu and running the command.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Update();
            Execute();
        }

        /// <summary>
        /// Re-evaluates Status after release so the look returns from a Down state to an Over
        /// state.
        /// </summary>
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Update();
        }

        /// <summary>
        /// Keyboard focus outranks hover in Update, so gaining or losing it must recompute Status.
        /// </summary>
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Update();
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Update();
        }

        /// <summary>
        /// Arrow keys move focus through the node tree and Return activates the button. Each
        /// handled key is marked handled in the preview phase, so it does not travel on to other
        /// handlers.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                default: break;
                case System.Windows.Input.Key.Left:
                    e.Handled = true;
                    // Each move is delegated to the node with argument 0. This control does not
                    // track position itself.
                    Tree?.KeyboardFocusMoveLeft(0);
                    break;
                case System.Windows.Input.Key.Right:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveRight(0);
                    break;
                case System.Windows.Input.Key.Up:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveUp(0);
                    break;
                case System.Windows.Input.Key.Down:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveDown(0);
                    break;
                // The keyboard flag makes a button with children open its submenu, whichever part
                // the pointer is over.
                case System.Windows.Input.Key.Return:
                    e.Handled = true;
                    Execute(true);
                    break;
            }
        }

        /// <summary>
        /// Re-queries the command whenever it signals a change, passing null as the parameter. A
        /// null Command disables the button.
        /// </summary>
        private void OnCommandCanExecutedChanged(object sender, EventArgs e)
        {
            IsEnabled = Command?.CanExecute(null) ?? false;
        }

        /// <summary>
        /// IsEnabled and IsMouseOver are not routed through the other handlers, so their changes
        /// are caught here to re-run Update.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            var property = e.Property;
            if (property == IsEnabledProperty || property == IsMouseOverProperty)
                Update();
        }

        #endregion 回调
        #endregion 方法
    }
}
