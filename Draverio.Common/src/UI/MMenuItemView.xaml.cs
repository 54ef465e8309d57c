/*
 * Renders a menu item's content: icon, header text, check mark, submenu arrow and a normal,
 * keyboard-focused or pressed look. When Command is set it is resolved to an IMCommand, by cast or
 * through MCommand.Get, which supplies the icon, header text and tooltip and, for
 * MUIToggleCommand, a checked state kept in sync through PropertyChanged. Changes to enabled,
 * visibility, checked, focus and foreground properties, and left-button presses, all lead to
 * Update, which repaints borders and foreground. Update also copies the application language into
 * Lang, whose change handler rebuilds the header text.
 */
using Draverio.Common.UI.Commands;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Win = System.Windows;

using System.ComponentModel;

namespace Draverio.Common.UI
{
    public partial class MMenuItemView : UserControl
    {


        /// <summary>
        /// InitializeComponent must run first because InitializeArrowShape writes to UI_Arrow,
        /// which the XAML creates.
        /// </summary>
        public MMenuItemView()
        {
            InitializeComponent();
            InitializeArrowShape();
            WPFExtends.HighestOptimize(this, true);
        }


        #region API
        #region プロパティ
        /// <summary>
        /// ヘッダーを表示されるべきオブジェクト。 
        /// </summary>
        public static Win.DependencyProperty OriginContentProperty = Win.DependencyProperty.Register("OriginContent", typeof(object), typeof(MMenuItemView), new Win.PropertyMetadata(null, OnPropertyChanged_OriginContent));
        /// <summary>
        /// ヘッダーを表示されるべきオブジェクト。 
        /// </summary>
        public object OriginContent
        {
            get { return GetValue(OriginContentProperty); }
            set { SetValue(OriginContentProperty, value); }
        }
        /// <summary>
        /// プロパティが変更されたとき。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_OriginContent(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            // Each static callback checks the owner type before forwarding to its instance
            // handler; the same pattern repeats for every property below.
            if (d is MMenuItemView) ((MMenuItemView)d).OnOriginContentChanged(e);
        }
        /// <summary>
        /// OriginContentプロパティが変更されたとき。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOriginContentChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            IMCommand command = null;
            if(Command is IMCommand)
            {
                command = (IMCommand)Command;
            }
            else if(Command != null)
            {
                command = MCommand.Get(Command);
            }
            // Command is resolved the same way OnCommandChanged does it; when a command is found,
            // its derived header is kept and the new OriginContent is not shown here.
            if(command == null)
            {
                TL_Name.Content = OriginContent?.ToString();
            }
        }


        public static Win.DependencyProperty CommandProperty = Win.DependencyProperty.Register("Command", typeof(ICommand), typeof(MMenuItemView), new Win.PropertyMetadata(null, OnPropertyChanged_Command));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        private static void OnPropertyChanged_Command(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnCommandChanged(e);
        }
        /// <summary>
        /// Commandプロパティが変更されたとき。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCommandChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            // The old command is unhooked before the new one is hooked, so this view stops
            // listening to a command it no longer shows.
            IMCommand command = null;
            #region unhook
            // A null old value fails this type test, so nothing is unhooked on the first
            // assignment.
            if(e.OldValue is ICommand)
            {
                var arg = (ICommand)e.OldValue;
                if(arg is IMCommand)
                {
                    command = (IMCommand)arg;
                }
                else if(arg != null)
                {
                    // Plain ICommand values are resolved through MCommand.Get, as when they were
                    // hooked, so the handler added then can be removed.
                    command = MCommand.Get(arg);
                }
                else
                {
                    command = null;
                }
                if (command != null)
                {
                    command.PropertyChanged -= OnCommandPropertyChanged;
                }
            }
            #endregion
            #region hook
            // When the new value is null this whole block is skipped, leaving the previous icon,
            // header, check state and tooltip in place.
            if(e.NewValue is ICommand)
            {
                var arg = (ICommand)e.NewValue;
                if (arg is IMCommand)
                {
                    command = (IMCommand)arg;
                }
                else if (arg != null)
                {
                    command = MCommand.Get(arg);
                }
                else
                {
                    command = null;
                }
                if(command != null)
                {
                    // Header text takes FullName, then LangText, then OriginContent. With a
                    // MenuKey, a name such as "Open" with key "O" becomes "Open(_O)", the
                    // underscore being the WPF access-key marker; the key is appended only to a
                    // non-empty command name, never to the OriginContent fallback.
                    string name = (command.FullName?.ToString());
                    if (string.IsNullOrEmpty(name)) name = (command.LangText?.ToString());
                    if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(command.MenuKey))
                        name = string.Format("{0}(_{1})", name, command.MenuKey);
                    if (string.IsNullOrEmpty(name)) name = OriginContent?.ToString();
                    // Subscribing lets OnCommandPropertyChanged mirror later IsChecked changes of
                    // a toggle command.
                    command.PropertyChanged += OnCommandPropertyChanged;
                    UI_Icon.Source = command.GetIcon();
                    TL_Name.Content = name;
                    // Only toggle commands make the item checkable; their state is copied once
                    // here and afterwards kept current by OnCommandPropertyChanged.
                    if(command is MUIToggleCommand)
                    {
                        IsCheckable = true;
                        IsChecked = ((MUIToggleCommand)command).IsChecked;
                    }else
                    {
                        IsCheckable = false;
                        IsChecked = false;
                    }
                    // A tooltip appears only for an item without a submenu whose command has
                    // non-empty tooltip text; OnHasSubmenuChanged reapplies the same rule.
                    ToolTip = (!HasSubmenu && !string.IsNullOrEmpty(command.ToolTip?.ToString())) ? new MUICommandToolTip { DataContext = command } : null;
                }
                else
                {
                    // Reached when MCommand.Get finds no command: the item shows plain
                    // OriginContent with no icon, check mark or tooltip.
                    UI_Icon.Source = null;
                    TL_Name.Content = OriginContent?.ToString();
                    IsCheckable = false;
                    IsChecked = false;
                    ToolTip = null;
                }
            }
            #endregion
        }


        public static Win.DependencyProperty InputGestureTextProperty = Win.DependencyProperty.Register("InputGestureText", typeof(string), typeof(MMenuItemView), new Win.PropertyMetadata(string.Empty, OnPropertyChanged_InputGestureText));
        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }
        private static void OnPropertyChanged_InputGestureText(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnInputGestureTextChanged(e);
        }
        /// <summary>
        /// InputGestureTextプロパティが変更された時。
        /// </summary>
        /// <param name="e"></param>
        private void OnInputGestureTextChanged(Win.DependencyPropertyChangedEventArgs e)
        {
        }

        public static Win.DependencyProperty HasSubmenuProperty = Win.DependencyProperty.Register("HasSubmenu", typeof(bool), typeof(MMenuItemView), new Win.PropertyMetadata(false, OnPropertyChanged_HasSubmenu));
        public bool HasSubmenu
        {
            get { return (bool)GetValue(HasSubmenuProperty); }
            set { SetValue(HasSubmenuProperty, value); }
        }
        private static void OnPropertyChanged_HasSubmenu(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnHasSubmenuChanged(e);
        }
        private void OnHasSubmenuChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            // Unlike OnCommandChanged, this always resolves through MCommand.Get, even when
            // Command already is an IMCommand.
            var cmd = MCommand.Get(Command);
            ToolTip = (!HasSubmenu && !string.IsNullOrEmpty(cmd?.ToolTip?.ToString())) ? new MUICommandToolTip { DataContext = cmd } : null;
        }


        /// <summary>
        /// Selects the keyboard-focus look in Update when the pointer is not pressing the item; a
        /// change only triggers a repaint.
        /// </summary>
        public static Win.DependencyProperty IsMenuItemKeyboardFocusedProperty = Win.DependencyProperty.Register("IsMenuItemKeyboardFocused", typeof(bool), typeof(MMenuItemView), new Win.PropertyMetadata(false, OnPropertyChanged_IsMenuItemKeyboardFocused));
        public bool IsMenuItemKeyboardFocused
        {
            get { return (bool)GetValue(IsMenuItemKeyboardFocusedProperty); }
            set { SetValue(IsMenuItemKeyboardFocusedProperty, value); }
        }
        private static void OnPropertyChanged_IsMenuItemKeyboardFocused(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnIsMenuItemKeyboardFocusedChanged(e);
        }
        /// <summary>
        /// IsMenuItemKeyboardFocusedプロパティが変更されたとき。
        /// </summary>
        /// <param name="e"></param>
        private void OnIsMenuItemKeyboardFocusedChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }


        public static Win.DependencyProperty IsCheckableProperty = Win.DependencyProperty.Register("IsCheckable", typeof(bool), typeof(MMenuItemView), new Win.PropertyMetadata(false, OnPropertyChanged_IsCheckable));
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }
        private static void OnPropertyChanged_IsCheckable(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnIsCheckableChanged(e);
        }
        private void OnIsCheckableChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static Win.DependencyProperty IsCheckedProperty = Win.DependencyProperty.Register("IsChecked", typeof(bool), typeof(MMenuItemView), new Win.PropertyMetadata(false, OnPropertyChanged_IsChecked));
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        private static void OnPropertyChanged_IsChecked(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnIsCheckedChanged(e);
        }
        private void OnIsCheckedChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }


        /// <summary>
        /// Three foreground brushes, each defaulting to black, are picked by Update for the normal,
        /// keyboard-focused and pressed states; changing any of them repaints at once.
        /// </summary>
        public static Win.DependencyProperty ForegroundDefaultProperty = Win.DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(MMenuItemView), new Win.PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundDefault));
        public Brush ForegroundDefault
        {
            get { return (Brush)GetValue(ForegroundDefaultProperty); }
            set { SetValue(ForegroundDefaultProperty, value); }
        }
        private static void OnPropertyChanged_ForegroundDefault(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnForegroundDefaultChanged(e);
        }
        protected virtual void OnForegroundDefaultChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static Win.DependencyProperty ForegroundMouseEnterProperty = Win.DependencyProperty.Register("ForegroundMouseEnter", typeof(Brush), typeof(MMenuItemView), new Win.PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseEnter));
        public Brush ForegroundMouseEnter
        {
            get { return (Brush)GetValue(ForegroundMouseEnterProperty); }
            set { SetValue(ForegroundMouseEnterProperty, value); }
        }
        private static void OnPropertyChanged_ForegroundMouseEnter(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnForegroundMouseEnterChanged(e);
        }
        protected virtual void OnForegroundMouseEnterChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static Win.DependencyProperty ForegroundMouseDownProperty = Win.DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(MMenuItemView), new Win.PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseDown));
        public Brush ForegroundMouseDown
        {
            get { return (Brush)GetValue(ForegroundMouseDownProperty); }
            set { SetValue(ForegroundMouseDownProperty, value); }
        }
        private static void OnPropertyChanged_ForegroundMouseDown(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnForegroundMouseDownChanged(e);
        }
        protected virtual void OnForegroundMouseDownChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Language id last applied to the header. Update copies App.LS.Lang into it, and a change
        /// rebuilds the text through IvLang; with the default 0, the first Update rebuilds the
        /// header whenever the app language is not 0.
        /// </summary>
        public static Win.DependencyProperty LangProperty = Win.DependencyProperty.Register("Lang", typeof(int), typeof(MMenuItemView), new Win.PropertyMetadata(0, OnPropertyChanged_Lang));
        public int Lang
        {
            get { return (int)GetValue(LangProperty); }
            set { SetValue(LangProperty, value); }
        }
        private static void OnPropertyChanged_Lang(Win.DependencyObject d, Win.DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView) ((MMenuItemView)d).OnLangChanged(e);
        }
        protected virtual void OnLangChanged(Win.DependencyPropertyChangedEventArgs e)
        {
            IvLang();
        }
        #endregion
        #endregion

        protected void InitializeArrowShape()
        {

            // Builds a filled, closed triangle through (0,0), (4,4) and (0,8): 4 units wide, 8
            // tall, pointing right, drawn as the submenu arrow.
            var g = new StreamGeometry();
            using (var c = g.Open())
            {
                c.BeginFigure(new Win.Point(0, 0), true, true);
                c.LineTo(new Win.Point(4, 4), true, true);
                c.LineTo(new Win.Point(0, 8), true, true);
            }
            this.UI_Arrow.Data = g;

        }

        protected void Update()
        {

            // Disabled items stay visible but are drawn at 30% opacity.
            Opacity = IsEnabled ? 1 : 0.3;

            // Hidden rather than Collapsed keeps the check area's layout space, so the header text
            // does not shift when the mark toggles.
            BD_Checked.Visibility = IsCheckable && IsChecked ? Win.Visibility.Visible : Win.Visibility.Hidden;

            // Assigning Lang here fires OnLangChanged and IvLang; IvLang does not call Update, so
            // this does not recurse.
            if (Lang != App.LS.Lang) Lang = App.LS.Lang;


            // The pressed look needs both the pointer over the item and the left button down at
            // the moment Update runs, and it takes priority over keyboard focus.
            if (IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.BD_Out.BorderBrush = (Brush)Resources["Resource_BorderBrush_MouseDown"];
                this.BD_Out.Background  = (Brush)Resources["Resource_Background_MouseDown"];
                this.BD_In .BorderBrush = null;
                this.BD_In .Background  = (Brush)Resources["Resoruce_Light_MouseDown"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseDown;
            }
            else if(IsMenuItemKeyboardFocused)
            {
                this.BD_Out.BorderBrush = (Brush)Resources["Resource_BorderBrush_MouseOver"];
                this.BD_Out.Background  = (Brush)Resources["Resource_Background_MouseOver"];
                this.BD_In .BorderBrush = Brushes.White;
                this.BD_In .Background  = (Brush)Resources["Resoruce_Light_MouseOver"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseEnter;
            }
            else
            {
                this.BD_Out.BorderBrush = null;
                this.BD_Out.Background  = null;
                this.BD_In .BorderBrush = null;
                this.BD_In .Background  = null;
                // A new brush is made on each default repaint; freezing makes it immutable, so WPF
                // does not track it for changes.
                this.BD_Text.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 199, 199, 199)); BD_Text.BorderBrush.Freeze();
                this.Foreground = this.ForegroundDefault;
            }

        }

        /// <summary>
        /// Rebuilds the header with the same precedence as OnCommandChanged but leaves icon, check
        /// state and tooltip untouched. With no Command, or when MCommand.Get returns null, the
        /// header is left unchanged.
        /// </summary>
        protected void IvLang()
        {

            if(Command != null)
            {

                var c = MCommand.Get(Command);
                if (c == null) return;

                string name = c.FullName?.ToString();
                if (string.IsNullOrEmpty(name)) name = c.LangText?.ToString();
                if (!string.IsNullOrEmpty(name) && !String.IsNullOrEmpty(c.MenuKey))
                    name = string.Format("{0}(_{1})", name, c.MenuKey);
                if (string.IsNullOrEmpty(name)) name = OriginContent?.ToString();

                TL_Name.Content = name;

            }

        }


        /// <summary>
        /// IsEnabled changes alter opacity, and IsVisible changes run Update so an item shown again
        /// picks up the current language and visual state.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsEnabledProperty)
            {
                Update();
            }
            if (e.Property == IsVisibleProperty)
            {
                Update();
            }
        }


        /// <summary>
        /// Only IsChecked from a toggle command is mirrored; other command property changes, such
        /// as text, show only after Command or Lang changes.
        /// </summary>
        private void OnCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IsChecked")
            {
                if(sender is MUIToggleCommand)
                {
                    IsChecked = ((MUIToggleCommand)sender).IsChecked;
                }
            }
        }


        /// <summary>
        /// Base handling runs first, then Update reads the live button state to switch to the
        /// pressed look.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Update();
        }

        /// <summary>
        /// After release, Update sees the button up and falls back to the keyboard-focused or
        /// normal look.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Update();
        }
    }
}
