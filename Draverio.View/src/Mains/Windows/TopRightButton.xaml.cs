/*
 * A title-bar button whose Background is chosen from three brushes: the mouse-over brush while
 * hovered, otherwise the close brush when IsCloseButton is set, otherwise the default. The static
 * constructor builds frozen shared brushes and uses them as the registered defaults of the brush
 * properties. Every property change and each IsMouseOver change funnels into Update, which is
 * where this class assigns Background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public partial class TopRightButton : Button
    {
        #region class

        /// <summary>
        /// These are shared default brushes, frozen in the static constructor. Reassigning these
        /// fields later does not change the property defaults, which captured the original objects
        /// at registration.
        /// </summary>
        public static Brush Background_Default;

        public static Brush Background_Close;

        public static Brush Background_MouseOver;

        public static Brush Foreground_Default;

        public static Brush BorderBrush_Default;

        /// <summary>
        /// Order matters here: the brushes are assigned before the Register calls because each
        /// PropertyMetadata takes the current field value as its default, and registering first
        /// would record null.
        /// </summary>
        static TopRightButton()
        {
            // A vertical gradient running from the top (StartPoint 0,0) to the bottom (EndPoint
            // 0,1).
            var gr_default = new LinearGradientBrush()
            {
                GradientStops = new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255, 224, 224, 232), 0),
                    new GradientStop(Color.FromArgb(255, 236, 236, 240), 0.5),
                    new GradientStop(Color.FromArgb(255, 248, 248, 248), 1),
                },
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1),
            };
            Background_Default = gr_default;

            var gr_close = new LinearGradientBrush()
            {
                GradientStops = new GradientStopCollection()
                {
                    new GradientStop(Color.FromArgb(255, 232, 192, 192), 0),
                    new GradientStop(Color.FromArgb(255, 240, 224, 224), 0.5),
                    new GradientStop(Color.FromArgb(255, 248, 248, 248), 1),
                },
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1),
            };
            Background_Close = gr_close;

            var gr_mouseover = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Background_MouseOver = gr_mouseover;

            var fg_default = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Foreground_Default = fg_default;

            var bg_default = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
            BorderBrush_Default = bg_default;

            // These are registered here rather than in field initializers because static field
            // initializers run before this constructor body, when the brushes do not yet exist.
            IsCloseButtonProperty = DependencyProperty.Register("IsCloseButton", typeof(bool), typeof(TopRightButton), new PropertyMetadata(false, OnPropertyChanged_IsCloseButton));
            IsRightsideButtonProperty = DependencyProperty.Register("IsRightsideButton", typeof(bool), typeof(TopRightButton), new PropertyMetadata(false, OnPropertyChanged_IsRightsideButton));
            BackgroundDefaultProperty = DependencyProperty.Register("BackgroundDefault", typeof(Brush), typeof(TopRightButton), new PropertyMetadata(Background_Default, OnPropertyChanged_BackgroundDefault));
            BackgroundCloseProperty = DependencyProperty.Register("BackgroundClose", typeof(Brush), typeof(TopRightButton), new PropertyMetadata(Background_Close, OnPropertyChanged_BackgroundClose));
            BackgroundMouseOverProperty = DependencyProperty.Register("BackgroundMouseOver", typeof(Brush), typeof(TopRightButton), new PropertyMetadata(Background_MouseOver, OnPropertyChanged_BackgroundMouseOver));

            // Freezing makes the brushes immutable so every instance and the property metadata can
            // share the same objects; because these are the same instances passed as defaults, the
            // defaults are frozen too.
            Background_Default.Freeze();
            Background_Close.Freeze();
            Background_MouseOver.Freeze();
            Foreground_Default.Freeze();
            BorderBrush_Default.Freeze();
        }

        #endregion

        #region constructor

        public TopRightButton()
        {
            InitializeComponent();

            // These are set as local values from the shared brushes, so they take precedence over
            // any style setter for these properties.
            this.Foreground = Foreground_Default;
            this.BorderBrush = BorderBrush_Default;
            // Ensures Background is set even when no property change has fired yet.
            this.Update();
        }

        #endregion

        #region property IsCloseButton

        public static readonly DependencyProperty IsCloseButtonProperty;
        public bool IsCloseButton
        {
            get { return (bool)GetValue(IsCloseButtonProperty); }
            set { SetValue(IsCloseButtonProperty, value); }
        }
        private static void OnPropertyChanged_IsCloseButton(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TopRightButton obj) obj.OnIsCloseButtonChanged(e);
        }
        /// <summary>
        /// Any change of IsCloseButton re-picks Background; it only makes a visible difference
        /// while the mouse is not over the button.
        /// </summary>
        protected virtual void OnIsCloseButtonChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region property IsRightsideButton

        public static readonly DependencyProperty IsRightsideButtonProperty;
        public bool IsRightsideButton
        {
            get { return (bool)GetValue(IsRightsideButtonProperty); }
            set { SetValue(IsRightsideButtonProperty, value); }
        }
        private static void OnPropertyChanged_IsRightsideButton(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TopRightButton obj) obj.OnIsRightsideButtonChanged(e);
        }
        protected virtual void OnIsRightsideButtonChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region property BackgroundDefault

        public static readonly DependencyProperty BackgroundDefaultProperty;
        public Brush BackgroundDefault
        {
            get { return (Brush)GetValue(BackgroundDefaultProperty); }
            set { SetValue(BackgroundDefaultProperty, value); }
        }
        private static void OnPropertyChanged_BackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TopRightButton obj) obj.OnBackgroundDefaultChanged(e);
        }
        /// <summary>
        /// A null brush passes straight through to Background in Update.
        /// </summary>
        protected virtual void OnBackgroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region property BackgroundClose

        public static readonly DependencyProperty BackgroundCloseProperty;
        public Brush BackgroundClose
        {
            get { return (Brush)GetValue(BackgroundCloseProperty); }
            set { SetValue(BackgroundCloseProperty, value); }
        }
        private static void OnPropertyChanged_BackgroundClose(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TopRightButton obj) obj.OnBackgroundCloseChanged(e);
        }
        protected virtual void OnBackgroundCloseChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region property BackgroundMouseOver

        public static readonly DependencyProperty BackgroundMouseOverProperty;
        public Brush BackgroundMouseOver
        {
            get { return (Brush)GetValue(BackgroundMouseOverProperty); }
            set { SetValue(BackgroundMouseOverProperty, value); }
        }
        private static void OnPropertyChanged_BackgroundMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TopRightButton obj) obj.OnBackgroundMouseOverChanged(e);
        }
        protected virtual void OnBackgroundMouseOverChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region method

        public void Update()
        {
            // Hover wins over the close flag: with IsMouseOver and IsCloseButton both true,
            // BackgroundMouseOver is used. Background is set as a local value here, so style
            // triggers on Background are overridden.
            this.Background = this.IsMouseOver ? BackgroundMouseOver : (this.IsCloseButton ? BackgroundClose : BackgroundDefault);
        }

        #endregion

        #region override

        /// <summary>
        /// IsMouseOver is read-only and has no change callback registered in this class, so this
        /// override is where hover changes are caught; base runs first to keep the standard
        /// notifications.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsMouseOverProperty)
            {
                this.Update();
            }
        }

        #endregion
    }

    #endregion
}
