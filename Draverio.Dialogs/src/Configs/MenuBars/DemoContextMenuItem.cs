/*
 * A WPF user control that shows one context-menu entry: an icon, a label, an optional check mark
 * and a submenu arrow. Its content comes from a command, which it usually takes from the Command
 * of a MenuItem set as its DataContext. Dependency-property callbacks feed two paths. Command
 * changes re-derive the icon, label, check state and tooltip, and keep a PropertyChanged
 * subscription on the current command. State and brush changes, and mouse presses, call Update,
 * which picks the border, background and foreground brushes for the pressed, keyboard-focused or
 * default look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Draverio.Core;
using Draverio.Common.UI;
using Draverio.Common.UI.Commands;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// DemoContextMenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class DemoContextMenuItem : UserControl
    {
        /// <summary>
        /// One brush shared by every instance, used for the text border in the default visual
        /// state.
        /// </summary>
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 199, 199, 199));

        /// <summary>
        /// Freezing makes the shared brush unmodifiable, so all instances can use this single
        /// static object without copying it, and it can be read across threads.
        /// </summary>
        static DemoContextMenuItem()
        {
            BorderBrush_Default.Freeze();
        }

        public DemoContextMenuItem()
        {
            InitializeComponent();
            // Runs after InitializeComponent because UI_Arrow exists only once the XAML part has
            // been loaded.
            InitializeArrowShape();
        }

        public object OriginContent
        {
            get { return GetValue(OriginContentProperty); }
            set { SetValue(OriginContentProperty, value); }
        }
        /// <summary>
        /// Text to show when no command resolves. It is also the last fallback for the label when a
        /// command has neither FullName, LangText nor a derived name.
        /// </summary>
        public static DependencyProperty OriginContentProperty = DependencyProperty.Register("OriginContent", typeof(object), typeof(DemoContextMenuItem), new PropertyMetadata(null, OnPropertyChanged_OriginContent));
        private static void OnPropertyChanged_OriginContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnOriginContentChanged(e);
        }
        /// <summary>
        /// Shows OriginContent as the label only while Command is null or does not resolve to an
        /// IMCommand, either directly or through MCommand.Get.
        /// </summary>
        protected virtual void OnOriginContentChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand command = null;
            if (Command is IMCommand) command = (IMCommand)Command;
            else if (Command != null) command = MCommand.Get(Command);
            // A resolved command owns the label, which OnCommandChanged builds, so a later
            // OriginContent change must not overwrite it.
            if (command != null) return;
            this.TL_Name.Content = OriginContent?.ToString();
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// Setting this property, directly or through the DataContext path in OnPropertyChanged,
        /// drives OnCommandChanged, which rebuilds most of the visible content.
        /// </summary>
        public static DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(DemoContextMenuItem), new PropertyMetadata(null, OnPropertyChanged_Command));
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnCommandChanged(e);
        }
        /// <summary>
        /// Detaches from the old command's notifications, then fills the item from the new command,
        /// or clears it when no IMCommand resolves. A plain ICommand is mapped to an IMCommand
        /// through MCommand.Get before either step.
        /// </summary>
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand command = null;
            if (e.OldValue is ICommand)
            {
                ICommand oldValue = (ICommand)e.OldValue;
                if (oldValue is IMCommand) command = (IMCommand)oldValue;
                else if (oldValue != null) command = MCommand.Get(oldValue);
                else  command = null;
                // Without removing this handler, a replaced command would still push IsChecked
                // changes into this item and keep it referenced through the event.
                if (command != null) command.PropertyChanged -= OnCommandPropertyChanged;
            }
            // This block runs when the new value is an ICommand or null. The else branch below
            // handles a value that does not resolve to an IMCommand.
            if (e.NewValue is ICommand || e.NewValue == null)
            {
                ICommand newValue = (ICommand)e.NewValue;
                if (newValue is IMCommand) command = (IMCommand)newValue;
                else if (newValue != null) command = MCommand.Get(newValue);
                else command = null;

                if (command != null)
                {
                    // The label is chosen in order: FullName, then LangText, then OriginContent. A
                    // menu key is appended only to FullName or LangText. For example, FullName
                    // "Copy" with MenuKey "C" gives "Copy(_C)", where the underscore is the WPF
                    // access-key marker. With both names empty, OriginContent is used as is,
                    // without a key.
                    string commandName = command.FullName?.ToString();
                    if (string.IsNullOrEmpty(commandName)) commandName = command.LangText?.ToString();
                    if (!string.IsNullOrEmpty(commandName) && !string.IsNullOrEmpty(command.MenuKey)) commandName = string.Format("{0}(_{1})", commandName, command.MenuKey);
                    if (string.IsNullOrEmpty(commandName)) commandName = OriginContent?.ToString();

                    // Subscribing here lets OnCommandPropertyChanged follow later IsChecked
                    // changes of a toggle command.
                    command.PropertyChanged += OnCommandPropertyChanged;
                    this.UI_Icon.Source = command.GetIcon();
                    this.TL_Name.Content = commandName;
                    // Only MUIToggleCommand instances make the item checkable, and the checked
                    // state is copied from the command when it is attached.
                    this.IsCheckable = command is MUIToggleCommand;
                    this.IsChecked = IsCheckable && ((MUIToggleCommand)command).IsChecked;
                    // The || binds before ?:, so there is no tooltip when the item has a submenu
                    // or the command's tooltip text is empty. Otherwise a MUICommandToolTip bound
                    // to the command is shown.
                    this.ToolTip = HasSubmenu || string.IsNullOrEmpty(command.ToolTip?.ToString()) ? null : new MUICommandToolTip() { DataContext = command };
                }
                else
                {
                    // Resets every field the branch above sets, so no icon, check state or tooltip
                    // from an earlier command remains.
                    this.UI_Icon.Source = null;
                    this.TL_Name.Content = OriginContent?.ToString();
                    this.IsCheckable = false;
                    this.IsChecked = false;
                    this.ToolTip = null;
                }
            }
        }

        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }
        public static DependencyProperty InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(DemoContextMenuItem), new PropertyMetadata(string.Empty, OnPropertyChanged_InputGestureText));
        private static void OnPropertyChanged_InputGestureText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnInputGestureTextChanged(e);
        }
        private void OnInputGestureTextChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public bool HasSubmenu
        {
            get { return (bool)GetValue(HasSubmenuProperty); }
            set { SetValue(HasSubmenuProperty, value); }
        }
        public static DependencyProperty HasSubmenuProperty = DependencyProperty.Register("HasSubmenu", typeof(bool), typeof(DemoContextMenuItem), new PropertyMetadata(false, OnPropertyChanged_HasSubmenu));
        private static void OnPropertyChanged_HasSubmenu(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnHasSubmenuChanged(e);
        }
        /// <summary>
        /// Recomputes the tooltip with the same rule used in OnCommandChanged, so switching
        /// HasSubmenu on removes it and switching it off can restore it.
        /// </summary>
        private void OnHasSubmenuChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand command = MCommand.Get(Command);
            this.ToolTip = HasSubmenu || string.IsNullOrEmpty(command?.ToolTip?.ToString()) ? null : new MUICommandToolTip() { DataContext = command };
        }

        public bool IsMenuItemKeyboardFocused
        {
            get { return (bool)GetValue(IsMenuItemKeyboardFocusedProperty); }
            set { SetValue(IsMenuItemKeyboardFocusedProperty, value); }
        }
        public static DependencyProperty IsMenuItemKeyboardFocusedProperty = DependencyProperty.Register("IsMenuItemKeyboardFocused", typeof(bool), typeof(DemoContextMenuItem), new PropertyMetadata(false, OnPropertyChanged_IsMenuItemKeyboardFocused));
        private static void OnPropertyChanged_IsMenuItemKeyboardFocused(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnIsMenuItemKeyboardFocusedChanged(e);
        }
        /// <summary>
        /// Keyboard focus selects the highlighted look in Update, so a change must redraw the item.
        /// </summary>
        private void OnIsMenuItemKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }
        public static DependencyProperty IsCheckableProperty = DependencyProperty.Register("IsCheckable", typeof(bool), typeof(DemoContextMenuItem), new PropertyMetadata(false, OnPropertyChanged_IsCheckable));
        private static void OnPropertyChanged_IsCheckable(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnIsCheckableChanged(e);
        }
        private void OnIsCheckableChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        public static DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(DemoContextMenuItem), new PropertyMetadata(false, OnPropertyChanged_IsChecked));
        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnIsCheckedChanged(e);
        }
        private void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public Brush ForegroundDefault
        {
            get { return (Brush)GetValue(ForegroundDefaultProperty); }
            set { SetValue(ForegroundDefaultProperty, value); }
        }
        public static DependencyProperty ForegroundDefaultProperty = DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(DemoContextMenuItem), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundDefault));
        private static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnForegroundDefaultChanged(e);
        }
        protected virtual void OnForegroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public Brush ForegroundMouseEnter
        {
            get { return (Brush)GetValue(ForegroundMouseEnterProperty); }
            set { SetValue(ForegroundMouseEnterProperty, value); }
        }
        public static DependencyProperty ForegroundMouseEnterProperty = DependencyProperty.Register("ForegroundMouseEnter", typeof(Brush), typeof(DemoContextMenuItem), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseEnter));
        private static void OnPropertyChanged_ForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnForegroundMouseEnterChanged(e);
        }
        protected virtual void OnForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public Brush ForegroundMouseDown
        {
            get { return (Brush)GetValue(ForegroundMouseDownProperty); }
            set { SetValue(ForegroundMouseDownProperty, value); }
        }
        public static DependencyProperty ForegroundMouseDownProperty = DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(DemoContextMenuItem), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseDown));
        private static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoContextMenuItem) ((DemoContextMenuItem)d).OnForegroundMouseDownChanged(e);
        }
        protected virtual void OnForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Draws a closed, filled triangle 4 units wide and 8 tall with its tip pointing right:
        /// (0,0) to (4,4) to (0,8).
        /// </summary>
        protected void InitializeArrowShape()
        {
            StreamGeometry streamGeometry = new StreamGeometry();
            using (StreamGeometryContext context = streamGeometry.Open())
            {
                context.BeginFigure(new Point(0.0, 0.0), true, true);
                context.LineTo(new Point(4.0, 4.0), true, true);
                context.LineTo(new Point(0.0, 8.0), true, true);
            }
            this.UI_Arrow.Data = streamGeometry;
        }

        /// <summary>
        /// Recomputes all state-dependent visuals from the current properties. It is safe to call
        /// repeatedly, because each branch assigns every brush it touches.
        /// </summary>
        protected void Update()
        {
            // A disabled item stays visible but is dimmed to 30% opacity.
            this.Opacity = this.IsEnabled ? 1.0 : 0.3;
            // Hidden, not Collapsed, keeps the check-mark column's space, so labels stay aligned
            // whether or not an item is checked.
            this.TL_Checked.Visibility = IsCheckable && IsChecked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

            // The pressed look wins over keyboard focus. It needs both the pointer over the item
            // and the primary device's left button held down at the moment Update runs.
            if(this.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.BD_Out.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseDown"];
                this.BD_Out.Background = (Brush)this.Resources["Resource_Background_MouseDown"];
                this.BD_In.BorderBrush = null;
                this.BD_In.Background = (Brush)this.Resources["Resoruce_Light_MouseDown"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseDown;
            }
            else if(IsMenuItemKeyboardFocused)
            {
                // The keyboard-focused item reuses the mouse-over resources and adds a white inner
                // border.
                this.BD_Out.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                this.BD_Out.Background = (Brush)this.Resources["Resource_Background_MouseOver"];
                this.BD_In.BorderBrush = Brushes.White;
                this.BD_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseEnter;
            }
            else
            {
                // In the resting state, only the text border is drawn, using the shared frozen
                // brush.
                this.BD_Out.BorderBrush = null;
                this.BD_Out.Background = null;
                this.BD_In.BorderBrush = null;
                this.BD_In.Background = null;
                this.BD_Text.BorderBrush = BorderBrush_Default;
                this.Foreground = this.ForegroundDefault;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Enabled and visibility changes have no callback of their own here, so they are
            // caught through the base property-change hook to refresh opacity and brushes.
            if(e.Property == UserControl.IsEnabledProperty)
            {
                Update();
            }
            if(e.Property == UserControl.IsVisibleProperty)
            {
                Update();
            }
            if(e.Property == FrameworkElement.DataContextProperty)
            {
                // A DataContext that is not a MenuItem sets Command to null, which clears the
                // icon, check state and tooltip through OnCommandChanged.
                Command = (DataContext as MenuItem)?.Command;
            }
        }
        /// <summary>
        /// Keeps the check mark in step with a toggle command whose IsChecked changes after it was
        /// attached. Other property names are ignored.
        /// </summary>
        private void OnCommandPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked" && sender is MUIToggleCommand)
                this.IsChecked = ((MUIToggleCommand)sender).IsChecked;
        }
        
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (BN_Remove.IsMouseOver) return;
            // Presses anywhere except over BN_Remove are marked handled at the tunneling stage. A
            // press over BN_Remove is left unhandled so that button can still receive it.
            e.Handled = true;
        }
        /// <summary>
        /// Pressing and releasing change the button state that Update reads, so both events trigger
        /// a redraw.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Update();
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Update();
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
