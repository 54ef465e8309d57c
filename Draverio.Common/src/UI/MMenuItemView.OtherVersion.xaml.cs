/*
 * Renders one menu entry as a user control whose label, icon, check mark and tooltip follow the
 * bound command. Setting Command unsubscribes from the old command, resolves the new one to an
 * IMCommand and builds the label from its full or language text plus a menu key. OriginContent is
 * the fallback label when no command resolves. Toggle commands push their checked state through
 * OnCommandPropertyChanged. Most state changes end in Update, which chooses one of three border
 * and foreground looks, dims disabled items and, when the app language differs from Lang, sets
 * Lang so that IvLang rebuilds the label.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.UI.Commands;
using Draverio.UDVs;
using Draverio.UDVs.Interfaces;
namespace Draverio.Common.UI
{
    /// <summary>
    /// MMenuItemView.xaml 的交互逻辑
    /// </summary>
    public partial class MMenuItemView : UserControl
    {
        /// <summary>
        /// Dependency properties backing the wrappers below; each is registered once in the static
        /// constructor with its own change callback.
        /// </summary>
        public static DependencyProperty OriginContentProperty;
        public static DependencyProperty CommandProperty;
        public static DependencyProperty InputGestureTextProperty;
        public static DependencyProperty HasSubmenuProperty;
        public static DependencyProperty IsMenuItemKeyboardFocusedProperty;
        public static DependencyProperty IsCheckableProperty;
        public static DependencyProperty IsCheckedProperty;
        public static DependencyProperty ForegroundDefaultProperty;
        public static DependencyProperty ForegroundMouseEnterProperty;
        public static DependencyProperty ForegroundMouseDownProperty;

        public static DependencyProperty LangProperty;

        static MMenuItemView()
        {
            OriginContentProperty = DependencyProperty.Register("OriginContent", typeof(object), typeof(MMenuItemView), new PropertyMetadata(null, OnPropertyChanged_OriginContent));
            CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MMenuItemView), new PropertyMetadata(null, OnPropertyChanged_Command));
            InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(MMenuItemView), new PropertyMetadata(string.Empty, OnPropertyChanged_InputGestureText));
            HasSubmenuProperty = DependencyProperty.Register("HasSubmenu", typeof(bool), typeof(MMenuItemView), new PropertyMetadata(false, OnPropertyChanged_HasSubmenu));
            IsMenuItemKeyboardFocusedProperty = DependencyProperty.Register("IsMenuItemKeyboardFocused", typeof(bool), typeof(MMenuItemView), new PropertyMetadata(false, OnPropertyChanged_IsMenuItemKeyboardFocused));
            IsCheckableProperty = DependencyProperty.Register("IsCheckable", typeof(bool), typeof(MMenuItemView), new PropertyMetadata(false, OnPropertyChanged_IsCheckable));
            IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(MMenuItemView), new PropertyMetadata(false, OnPropertyChanged_IsChecked));
            // All three foreground brushes default to black, so every state looks the same until a
            // style or caller sets them.
            ForegroundDefaultProperty = DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(MMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundDefault));
            ForegroundMouseEnterProperty = DependencyProperty.Register("ForegroundMouseEnter", typeof(Brush), typeof(MMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseEnter));
            ForegroundMouseDownProperty = DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(MMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseDown));

            // Lang starts at 0; Update compares it with App.LS.Lang and writes the app value here,
            // which fires OnLangChanged.
            LangProperty= DependencyProperty.Register("Lang", typeof(int), typeof(MMenuItemView), new PropertyMetadata(0, OnPropertyChanged_Lang));
        }

        public MMenuItemView()
        {
            this.InitializeComponent();
            // Needs the UI_Arrow element created by InitializeComponent, so it must run after it.
            this.InitializeArrowShape();
            this.HighestOptimize(true);
        }

        public object OriginContent
        {
            get
            {
                return (object)this.GetValue(OriginContentProperty);
            }
            set
            {
                this.SetValue(OriginContentProperty, value);
            }
        }

        /// <summary>
        /// Every static change callback in this class follows this pattern: it forwards to the
        /// instance method only when the target is an MMenuItemView.
        /// </summary>
        private static void OnPropertyChanged_OriginContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnOriginContentChanged(e);
            }
        }

        protected virtual void OnOriginContentChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand mc = null;
            if (this.Command is IMCommand)
            {
                mc = (IMCommand)this.Command;
            }
            else if (this.Command != null)
            {
                mc = MCommand.Get(this.Command);
            }
            // A command that resolves to an IMCommand owns the label, so OriginContent is ignored.
            // Otherwise OriginContent's ToString text is shown, or nothing when it is null.
            if (mc != null)
            {
                return;
            }
            this.TL_Name.Content = this.OriginContent?.ToString();
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(CommandProperty);
            }
            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnCommandChanged(e);
            }
        }

        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand mc = null;
            // Detach from the old command first so it no longer pushes IsChecked changes into this
            // view.
            if (e.OldValue is ICommand)
            {
                ICommand ic = (ICommand)e.OldValue;
                if (ic is IMCommand)
                {
                    mc = (IMCommand)ic;
                }
                else if (ic != null)
                {
                    mc = MCommand.Get(ic);
                }
                else
                {
                    mc = null;
                }
                if (mc != null)
                {
                    mc.PropertyChanged -= OnCommandPropertyChanged;
                }
            }
            // Only a non-null new command is handled here, since null fails the ICommand type
            // test.
            if (e.NewValue is ICommand)
            {
                ICommand ic = (ICommand)e.NewValue;
                if (ic is IMCommand)
                {
                    mc = (IMCommand)ic;
                }
                else if (ic != null)
                {
                    mc = MCommand.Get(ic);
                }
                else
                {
                    mc = null;
                }
                if (mc != null)
                {
                    // Label priority is FullName, then LangText, then OriginContent. With LangText
                    // "Open" and MenuKey "O" the label becomes "Open(_O)". The menu key is
                    // appended only when some command text exists, never to OriginContent.
                    string cname = mc.FullName?.ToString();
                    if (string.IsNullOrEmpty(cname))
                    {
                        cname = mc.LangText?.ToString();
                    }
                    if (!string.IsNullOrEmpty(cname) && !string.IsNullOrEmpty(mc.MenuKey))
                    {
                        cname = string.Format("{0}(_{1})", cname, mc.MenuKey);
                    }
                    if (string.IsNullOrEmpty(cname))
                    {
                        cname = this.OriginContent?.ToString();
                    }
                    // Subscribing lets OnCommandPropertyChanged mirror later IsChecked changes of
                    // a toggle command.
                    mc.PropertyChanged += OnCommandPropertyChanged;
                    this.UI_Icon.Source = mc.GetIcon();
                    this.TL_Name.Content = cname;
                    this.IsCheckable = mc is MUIToggleCommand;
                    // Short-circuit evaluation means the cast runs only when IsCheckable is true,
                    // so non-toggle commands never reach it.
                    this.IsChecked = this.IsCheckable && ((MUIToggleCommand)mc).IsChecked;
                    // A tooltip appears only for items without a submenu and only when the command
                    // has non-empty tooltip text; OnHasSubmenuChanged applies the same rule.
                    this.ToolTip = !this.HasSubmenu && !string.IsNullOrEmpty(mc.ToolTip?.ToString()) ? new MUICommandToolTip { DataContext = mc } : null;
                }
                else
                {
                    // Reached when the new value is a command that does not resolve to an
                    // IMCommand. The item falls back to OriginContent with no icon, check mark or
                    // tooltip.
                    this.UI_Icon.Source = null;
                    this.TL_Name.Content = this.OriginContent?.ToString();
                    this.IsCheckable = false;
                    this.IsChecked = false;
                    ToolTip = null;
                }
            }
        }

        public string InputGestureText
        {
            get
            {
                return (string)this.GetValue(InputGestureTextProperty);
            }
            set
            {
                this.SetValue(InputGestureTextProperty, value);
            }
        }

        private static void OnPropertyChanged_InputGestureText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnInputGestureTextChanged(e);
            }
        }

        private void OnInputGestureTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool HasSubmenu
        {
            get
            {
                return (bool)this.GetValue(HasSubmenuProperty);
            }
            set
            {
                this.SetValue(HasSubmenuProperty, value);
            }
        }

        private static void OnPropertyChanged_HasSubmenu(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnHasSubmenuChanged(e);
            }
        }

        private void OnHasSubmenuChanged(DependencyPropertyChangedEventArgs e)
        {
            // HasSubmenu is part of the tooltip rule, so the tooltip is rebuilt whenever it
            // changes. A null mc turns into no tooltip through the null-conditional chain.
            IMCommand mc = MCommand.Get(this.Command);
            this.ToolTip = !this.HasSubmenu && !string.IsNullOrEmpty(mc?.ToolTip?.ToString()) ? new MUICommandToolTip { DataContext = mc } : null;
        }

        public bool IsMenuItemKeyboardFocused
        {
            get
            {
                return (bool)this.GetValue(IsMenuItemKeyboardFocusedProperty);
            }
            set
            {
                this.SetValue(IsMenuItemKeyboardFocusedProperty, value);
            }
        }

        private static void OnPropertyChanged_IsMenuItemKeyboardFocused(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnIsMenuItemKeyboardFocusedChanged(e);
            }
        }

        private void OnIsMenuItemKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Keyboard focus selects the highlighted look in Update.
            this.Update();
        }

        public bool IsCheckable
        {
            get
            {
                return (bool)this.GetValue(IsCheckableProperty);
            }
            set
            {
                this.SetValue(IsCheckableProperty, value);
            }
        }

        private static void OnPropertyChanged_IsCheckable(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnIsCheckableChanged(e);
            }
        }

        private void OnIsCheckableChanged(DependencyPropertyChangedEventArgs e)
        {
            // Update shows the check mark only while IsCheckable and IsChecked are both true.
            this.Update();
        }

        public bool IsChecked
        {
            get
            {
                return (bool)this.GetValue(IsCheckedProperty);
            }
            set
            {
                this.SetValue(IsCheckedProperty, value);
            }
        }

        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnIsCheckedChanged(e);
            }
        }

        private void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changes from a toggle command arrive here through OnCommandPropertyChanged.
            this.Update();
        }

        public Brush ForegroundDefault
        {
            get
            {
                return (Brush)this.GetValue(ForegroundDefaultProperty);
            }
            set
            {
                this.SetValue(ForegroundDefaultProperty, value);
            }
        }

        private static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnForegroundDefaultChanged(e);
            }
        }

        protected virtual void OnForegroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        {
            // A brush change takes effect only through Update, which copies the brush for the
            // current state into Foreground.
            this.Update();
        }

        public Brush ForegroundMouseEnter
        {
            get
            {
                return (Brush)this.GetValue(ForegroundMouseEnterProperty);
            }
            set
            {
                this.SetValue(ForegroundMouseEnterProperty, value);
            }
        }

        private static void OnPropertyChanged_ForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnForegroundMouseEnterChanged(e);
            }
        }

        protected virtual void OnForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public Brush ForegroundMouseDown
        {
            get
            {
                return (Brush)this.GetValue(ForegroundMouseDownProperty);
            }
            set
            {
                this.SetValue(ForegroundMouseDownProperty, value);
            }
        }

        private static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnForegroundMouseDownChanged(e);
            }
        }

        protected virtual void OnForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int Lang
        {
            get
            {
                return (int)this.GetValue(LangProperty);
            }
            set
            {
                this.SetValue(LangProperty, value);
            }
        }

        private static void OnPropertyChanged_Lang(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMenuItemView)
            {
                ((MMenuItemView)d).OnLangChanged(e);
            }
        }

        protected virtual void OnLangChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds the command label in the new language; items without a resolved command
            // keep their text.
            this.IvLang();
        }

        protected void InitializeArrowShape()
        {
            // Draws a closed, filled triangle 4 units wide and 8 high. Its point is at (4,4), so
            // it faces right and serves as the submenu arrow.
            StreamGeometry g = new StreamGeometry();
            using (StreamGeometryContext gc = g.Open())
            {
                gc.BeginFigure(new Point(0, 0), true, true);
                gc.LineTo(new Point(4, 4), true, true);
                gc.LineTo(new Point(0, 8), true, true);
            }
            this.UI_Arrow.Data = g;
        }

        protected void Update()
        {
            // Disabled items are drawn at 30% opacity rather than hidden.
            this.Opacity = this.IsEnabled ? 1.0 : 0.3;
            this.BD_Checked.Visibility = (this.IsCheckable && IsChecked) ? Visibility.Visible : Visibility.Hidden;
            // Update also syncs the language. When the application's language has changed, writing
            // Lang triggers OnLangChanged and IvLang, so labels refresh the next time any state
            // change calls Update.
            if (this.Lang!=App.LS.Lang)
            {
                this.Lang = App.LS.Lang;
            }
            // The pressed look wins over keyboard focus, which wins over the default look. The
            // pressed test reads the live mouse button state, so it holds only while the left
            // button is down over the item.
            if (this.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.BD_Out.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseDown"];
                this.BD_Out.Background = (Brush)this.Resources["Resource_Background_MouseDown"];
                this.BD_In.BorderBrush = null;
                this.BD_In.Background = (Brush)this.Resources["Resoruce_Light_MouseDown"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseDown;
            }
            else if (this.IsMenuItemKeyboardFocused)
            {
                this.BD_Out.BorderBrush = (Brush)this.Resources["Resource_BorderBrush_MouseOver"];
                this.BD_Out.Background = (Brush)this.Resources["Resource_Background_MouseOver"];
                this.BD_In.BorderBrush = Brushes.White;
                this.BD_In.Background = (Brush)this.Resources["Resoruce_Light_MouseOver"];
                this.BD_Text.BorderBrush = null;
                this.Foreground = this.ForegroundMouseEnter;
            }
            else
            {
                this.BD_Out.BorderBrush = null;
                this.BD_Out.Background = null;
                this.BD_In.BorderBrush = null;
                this.BD_In.Background = null;
                // Only the default look gives the text border a brush, an opaque light gray of
                // 199,199,199; the other two looks clear it.
                this.BD_Text.BorderBrush = new SolidColorBrush(Color.FromArgb(255,199,199,199));
                this.Foreground = this.ForegroundDefault;
            }
        }

        protected void IvLang()
        {
            // Same label rules as OnCommandChanged, but the lookup always goes through
            // MCommand.Get. With no command, or no resolved IMCommand, the current label is kept.
            if (this.Command!=null)
            {
                IMCommand mc = MCommand.Get(this.Command);
                if (mc == null)
                {
                    return;
                }
                string cname = mc.FullName?.ToString();
                if (string.IsNullOrEmpty(cname))
                {
                    cname = mc.LangText?.ToString();
                }
                if (!string.IsNullOrEmpty(cname) && !string.IsNullOrEmpty(mc.MenuKey))
                {
                    cname = string.Format("{0}(_{1})", cname, mc.MenuKey);
                }
                if (string.IsNullOrEmpty(cname))
                {
                    cname = this.OriginContent?.ToString();
                }
                this.TL_Name.Content = cname;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsEnabled feeds the opacity in Update.
            if (e.Property==IsEnabledProperty)
            {
                this.Update();
            }
            // A newly shown item re-syncs its language and visual state.
            if (e.Property==IsVisibleProperty)
            {
                this.Update();
            }
        }

        private void OnCommandPropertyChanged(object sender,PropertyChangedEventArgs e)
        {
            // Only IsChecked changes from toggle commands are mirrored; other command property
            // changes are ignored here.
            if (e.PropertyName=="IsChecked" && sender is MUIToggleCommand)
            {
                this.IsChecked = ((MUIToggleCommand)sender).IsChecked;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Update runs after the base handler so the pressed look reflects the button now being
            // down.
            this.Update();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // After release the left button is no longer pressed, so Update falls back to the
            // focused or default look.
            this.Update();
        }
    }
}
