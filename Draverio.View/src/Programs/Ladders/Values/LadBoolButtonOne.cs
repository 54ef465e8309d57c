/*
 * Draws one raised ON/OFF key whose text, border and background follow IsOn, IsPressed and the
 * mouse. The brushes and thicknesses are static, built once and shared by every instance. Update
 * recomputes the whole look from scratch. It is called from the constructor, from both property
 * callbacks and on mouse enter and leave, so no call order between them matters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.Programs.Ladders.Values
{
    /// <summary>
    /// LadBoolButtonOne.xaml 的交互逻辑
    /// </summary>
    public partial class LadBoolButtonOne : UserControl
    {
        /// <summary>
        /// Static styling shared by all instances; the brushes are frozen in the static
        /// constructor, which makes them read-only so one object can serve every control.
        /// </summary>
        public static Brush Background_On;
        public static Brush Background_Off;
        public static Brush Background_MouseOver;
        public static Brush Background_On_Pressed;
        public static Brush Background_Off_Pressed;
        public static Brush BorderBrush_Default;
        public static Brush Foregronud_Default;
        public static Brush Foregronud_Pressed;
        public static Thickness BorderThickness_Default;
        public static Thickness BorderThickness_Pressed;
        static LadBoolButtonOne()
        {
            // Vertical gradient from a light green at the top to a darker green at the bottom.
            // StartPoint (0,0) and EndPoint (0,1) run it top to bottom instead of the default
            // diagonal.
            LinearGradientBrush _Background_On = new LinearGradientBrush(
                   new GradientStopCollection()
                   {
                       new GradientStop(Color.FromArgb(255,212,252,212),0),
                       new GradientStop(Color.FromArgb(255,180,220,180),0.5),
                       new GradientStop(Color.FromArgb(255,168,210,172),1),
                   });
            _Background_On.StartPoint = new Point(0, 0);
            _Background_On.EndPoint = new Point(0, 1);
            Background_On = _Background_On;
            LinearGradientBrush _Background_Off = new LinearGradientBrush(
                new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255,252,252,252),0),
                    new GradientStop(Color.FromArgb(255,208,208,208),0.5),
                    new GradientStop(Color.FromArgb(255,200,200,200),1),
                });
            _Background_Off.StartPoint = new Point(0, 0);
            _Background_Off.EndPoint = new Point(0, 1);
            Background_Off = _Background_Off;
            Background_MouseOver = Brushes.White;
            Background_On_Pressed = new SolidColorBrush(Color.FromArgb(255, 32, 100, 32));
            Background_Off_Pressed = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
            BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Foregronud_Default = Brushes.Black;
            Foregronud_Pressed = Brushes.White;
            // Default borders are heavier on the right and bottom for a raised look; the pressed
            // values swap them to look sunken.
            BorderThickness_Default = new Thickness(1, 1, 2, 2);
            BorderThickness_Pressed = new Thickness(2, 2, 1, 1);
            // Freezing makes the shared brushes immutable before any instance uses them.
            Background_On.Freeze();
            Background_Off.Freeze();
            Background_MouseOver.Freeze();
            Background_On_Pressed.Freeze();
            Background_Off_Pressed.Freeze();
            BorderBrush_Default.Freeze();
            Foregronud_Default.Freeze();
            Foregronud_Pressed.Freeze();
        }

        public LadBoolButtonOne()
        {
            InitializeComponent();
            // Runs once after the named elements exist, because the default false values never
            // raise the change callbacks that would otherwise set the look.
            Update();
        }

        public bool IsOn
        {
            get { return (bool)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register("IsOn", typeof(bool), typeof(LadBoolButtonOne),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsOn)));
        private static void OnPropertyChanged_IsOn(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadBoolButtonOne)
                ((LadBoolButtonOne)d).OnIsOnChanged(e);
        }
        protected virtual void OnIsOnChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public bool IsPressed
        {
            get { return (bool)GetValue(IsPressedProperty); }
            set { SetValue(IsPressedProperty, value); }
        }
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register("IsPressed", typeof(bool), typeof(LadBoolButtonOne),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsPressed)));
        private static void OnPropertyChanged_IsPressed(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadBoolButtonOne)
                ((LadBoolButtonOne)d).OnIsPressedChanged(e);
        }
        protected virtual void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public void Update()
        {
            // Only the text depends on IsOn alone; the foreground and border thickness depend on
            // IsPressed alone.
            TL_In.Text = IsOn ? "ON" : "OFF";
            TL_In.Foreground = IsPressed ? Foregronud_Pressed : Foregronud_Default;
            BD_Out.BorderBrush = BorderBrush_Default;
            BD_Out.BorderThickness = IsPressed ? BorderThickness_Pressed : BorderThickness_Default;
            // Background priority is pressed, then mouse over, then the plain on or off gradient.
            // For example, IsOn true with the mouse over and not pressed gives white; pressing
            // then gives the dark green fill.
            BD_Out.Background =
                IsOn ? (
                IsPressed ? Background_On_Pressed :
                IsMouseOver ? Background_MouseOver :
                Background_On) : (
                IsPressed ? Background_Off_Pressed :
                IsMouseOver ? Background_MouseOver :
                Background_Off);
        }

        /// <summary>
        /// IsMouseOver has no callback here, so entering and leaving redraw by hand to show or drop
        /// the white hover fill.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Update();
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Update();
        }
    }
}
