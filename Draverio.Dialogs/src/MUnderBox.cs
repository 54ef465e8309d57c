/*
 * Shows a single notification strip with a message, an icon-driven colour scheme and up to four
 * answer buttons, and animates it through its Tick value. Setting Tick or TickMax calls
 * UpdateTick, which derives opacity, visibility and horizontal slide from their ratio; the slide
 * direction depends on Status, which a caller sets before stepping Tick. EnumIcon and mouse hover
 * both feed UpdateColor, while EnumButton toggles which buttons are visible. Button clicks are
 * re-raised as the Yes, No and Cancel events with this control as sender. Callers reach an
 * AutoResetEvent through Event.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs
{
    public partial class MUnderBox : UserControl, IUnderBox
    {

        /// <summary>
        /// Gradient for the normal state, built once in the static constructor and shared by every
        /// instance.
        /// </summary>
        public static Brush Background_Default;
        public static Brush Background_Error;

        public static Brush Foreground_Default;
        public static Brush Foreground_Error;

        /// <summary>
        /// Creates the shared brushes and registers all dependency properties; the static readonly
        /// property fields are assigned only here.
        /// </summary>
        static MUnderBox()
        {
            // StartPoint (0,1) and EndPoint (0,0) run the gradient from bottom to top, so offset 0
            // (grey 114) sits at the bottom edge and offset 1 (grey 23) at the top.
            Background_Default = new LinearGradientBrush(
                new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255, 114, 114, 114), 0),
                    new GradientStop(Color.FromArgb(255, 096, 096, 096), 0.38),
                    new GradientStop(Color.FromArgb(255, 042, 042, 042), 0.65),
                    new GradientStop(Color.FromArgb(255, 023, 023, 023), 1),
                })
            { StartPoint = new Point(0, 1), EndPoint = new Point(0, 0) };
            // Same stops and direction as the default gradient, with the colours tinted red for
            // error icons.
            Background_Error = new LinearGradientBrush(
                new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255, 114, 045, 046), 0),
                    new GradientStop(Color.FromArgb(255, 096, 040, 042), 0.38),
                    new GradientStop(Color.FromArgb(255, 042, 033, 034), 0.65),
                    new GradientStop(Color.FromArgb(255, 023, 016, 016), 1),
                })
            { StartPoint = new Point(0, 1), EndPoint = new Point(0, 0) };

            Foreground_Default = Brushes.White;
            Foreground_Error = Brushes.White;

            EnumIconProperty = DependencyProperty.Register("EnumIcon", typeof(Common.MessageBoxs.Enum_MessageBoxIcon), typeof(MUnderBox), new PropertyMetadata(Enum_MessageBoxIcon.NULL, OnPropertyChanged_EnumIcon));
            EnumButtonProperty = DependencyProperty.Register("EnumButton", typeof(Draverio.Common.MessageBoxs.Enum_MessageBoxButton), typeof(MUnderBox), new PropertyMetadata(Enum_MessageBoxButton.None, OnPropertyChanged_EnumButton));
            MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MUnderBox), new PropertyMetadata(string.Empty, OnPropertyChanged_Message));
            TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(MUnderBox), new PropertyMetadata(0, OnPropertyChanged_Tick));
            // TickMax defaults to 20, so a fresh control treats Tick as a value out of 20.
            TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(MUnderBox), new PropertyMetadata(20, OnPropertyChanged_TickMax));
            AliveTimeProperty = DependencyProperty.Register("AliveTime", typeof(int), typeof(MUnderBox), new PropertyMetadata(0, OnPropertyChanged_AliveTime));
        }

        /// <summary>
        /// Status is set before InitializeComponent, and the two update calls come after it,
        /// because UpdateColor writes to BD_Out, which exists only once the XAML has loaded.
        /// </summary>
        public MUnderBox()
        {
            status = Enum_MUnderBoxStatus.Free;
            ev = new AutoResetEvent(false);
            InitializeComponent();
            // With the defaults Tick 0 and TickMax 20, this sets Opacity 0 and Visibility
            // Collapsed, so a new control starts hidden.
            UpdateTick();
            UpdateColor();
        }

        public static readonly DependencyProperty EnumIconProperty;
        public Draverio.Common.MessageBoxs.Enum_MessageBoxIcon EnumIcon
        {
            get { return (Draverio.Common.MessageBoxs.Enum_MessageBoxIcon)GetValue(EnumIconProperty); }
            set { SetValue(EnumIconProperty, value); }
        }
        static void OnPropertyChanged_EnumIcon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnEnumIconChanged(e);
            }
        }
        /// <summary>
        /// Any icon change re-runs the colour choice, since an Error icon switches to the red
        /// brushes.
        /// </summary>
        protected virtual void OnEnumIconChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateColor();
        }

        public static readonly DependencyProperty EnumButtonProperty;
        public Draverio.Common.MessageBoxs.Enum_MessageBoxButton EnumButton
        {
            get { return (Draverio.Common.MessageBoxs.Enum_MessageBoxButton)GetValue(EnumButtonProperty); }
            set { SetValue(EnumButtonProperty, value); }
        }
        static void OnPropertyChanged_EnumButton(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnEnumButtonChanged(e);
            }
        }
        /// <summary>
        /// Treats EnumButton as bit flags: each button is visible only when its bit is set. For
        /// example, a value combining Yes and No shows those two buttons and collapses Ok and
        /// Cancel. This runs only when the value changes, not for the registered default.
        /// </summary>
        protected virtual void OnEnumButtonChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Yes.Visibility = (EnumButton & Common.MessageBoxs.Enum_MessageBoxButton.Yes) == 0 ? Visibility.Collapsed : Visibility.Visible;
            UI_No.Visibility = (EnumButton & Common.MessageBoxs.Enum_MessageBoxButton.No) == 0 ? Visibility.Collapsed : Visibility.Visible;
            UI_Ok.Visibility = (EnumButton & Common.MessageBoxs.Enum_MessageBoxButton.Ok) == 0 ? Visibility.Collapsed : Visibility.Visible;
            UI_Cancel.Visibility = (EnumButton & Common.MessageBoxs.Enum_MessageBoxButton.Cancel) == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        public static readonly DependencyProperty MessageProperty;
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnMessageChanged(e);
            }
        }
        /// <summary>
        /// Message is stored but triggers no code-behind action.
        /// </summary>
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty TickProperty;
        public int Tick
        {
            get { return (int)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }
        static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnTickChanged(e);
            }
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        public static readonly DependencyProperty TickMaxProperty;
        public int TickMax
        {
            get { return (int)GetValue(TickMaxProperty); }
            set { SetValue(TickMaxProperty, value); }
        }
        static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnTickMaxChanged(e);
            }
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        public static readonly DependencyProperty AliveTimeProperty;
        public int AliveTime
        {
            get { return (int)GetValue(AliveTimeProperty); }
            set { SetValue(AliveTimeProperty, value); }
        }
        static void OnPropertyChanged_AliveTime(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MUnderBox)
            {
                ((MUnderBox)d).OnAliveTimeChanged(e);
            }
        }
        /// <summary>
        /// AliveTime is stored but triggers no code-behind action.
        /// </summary>
        protected virtual void OnAliveTimeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Selects the slide direction in UpdateTick; with any value other than Open or Close, the
        /// position is left untouched.
        /// </summary>
        private Enum_MUnderBoxStatus status;
        public Enum_MUnderBoxStatus Status { get { return status; } set { status = value; } }

        /// <summary>
        /// Created unsignaled in the constructor and exposed read-only through Event.
        /// </summary>
        private AutoResetEvent ev;
        public AutoResetEvent Event { get { return ev; } }

        /// <summary>
        /// Opacity is the fraction Tick/TickMax, and the left offset is 16 when that fraction is 1.
        /// Example with TickMax 20 and Tick 10: Opacity is 0.5, Open gives 16 + 0.5 × −40 = −4, and
        /// Close gives 16 + 0.5 × 40 = 36. Tick 0 also collapses the control.
        /// </summary>
        private void UpdateTick()
        {
            // Returning early when TickMax is 0 keeps the division from producing infinity or NaN
            // for Opacity.
            if (TickMax == 0) { return; }
            Opacity = (double)Tick / TickMax;
            Visibility = (Tick == 0) ? Visibility.Collapsed : Visibility.Visible;
            if (Status == Enum_MUnderBoxStatus.Open)
            {
                // Under Open, a fading control sits left of 16, reaching −24 at Opacity 0.
                Canvas.SetLeft(this, 16 + ((1 - Opacity) * (-40)));
            }
            else if (Status == Enum_MUnderBoxStatus.Close)
            {
                // Under Close, a fading control sits right of 16, reaching 56 at Opacity 0.
                Canvas.SetLeft(this, 16 + ((1 - Opacity) * 40));
            }
        }

        /// <summary>
        /// Hover takes priority over the icon: while the mouse is over the control it is white with
        /// black text, whatever EnumIcon holds.
        /// </summary>
        private void UpdateColor()
        {
            if (IsMouseOver)
            {
                BD_Out.Background = Brushes.White;
                Foreground = Brushes.Black;
            }
            else if (EnumIcon == Enum_MessageBoxIcon.Error)
            {
                BD_Out.Background = Background_Error;
                Foreground = Foreground_Error;
            }
            else
            {
                BD_Out.Background = Background_Default;
                Foreground = Foreground_Default;
            }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler Cancel;

        private void UI_Yes_Click(object sender, RoutedEventArgs e)
        {
            if(Yes != null){ Yes(this, e); }
        }

        private void UI_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) { No(this, e); }
        }

        /// <summary>
        /// The Ok button raises Yes; there is no separate Ok event.
        /// </summary>
        private void UI_Ok_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null) { Yes(this, e); }
        }

        private void UI_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (Cancel != null) { Cancel(this, e); }
        }

        /// <summary>
        /// Hooks IsMouseOver changes so the hover colours apply and clear as the pointer enters and
        /// leaves.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsMouseOverProperty) { UpdateColor(); }
        }
    }
}
