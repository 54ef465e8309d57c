/*
 * Shows a WPF button with one of four fixed icon-and-label pairs, chosen by its E dependency
 * property. The icons are loaded once into static fields so that every instance shares them.
 * Update maps the current E to an image and a localized text. It runs at construction, on every
 * change of E, and whenever CheckNameHasChanged is invoked as a routed-event handler. Disabling
 * the button dims only its icon.
 */
using Draverio.Common.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.View.Programs.Ladders.Inputs
{
    /// <summary>
    /// LadInputToolButton.xaml 的交互逻辑
    /// </summary>
    public partial class LadInputToolButton : Button
    {


        // fields
        public static readonly ImageSource Icon_Previous = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Previous.png"));
        public static readonly ImageSource Icon_Next = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Next.png"));
        public static readonly ImageSource Icon_Cancel = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Exit.png"));
        public static readonly ImageSource Icon_Return = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Undo.png"));


        // init
        static LadInputToolButton()
        {
            // Freezing makes the shared bitmaps read-only and usable across threads, so one
            // instance can serve all buttons.
            Icon_Previous.Freeze();
            Icon_Next.Freeze();
            Icon_Cancel.Freeze();
            Icon_Return.Freeze();
        }
        public LadInputToolButton()
        {
            this.InitializeComponent();
            // Update writes to UI_Icon and TL_Name, which exist only after InitializeComponent.
            // The change callback does not fire for the default Previous, so this call is what
            // shows it.
            this.Update();
        }


        // E
        public Enum_LadInputToolButton E
        {
            get
            {
                return (Enum_LadInputToolButton)GetValue(EProperty);
            }
            set
            {
                SetValue(EProperty, value);
            }
        }
        /// <summary>
        /// The default is Previous, so a button whose E is never set shows the previous-page icon
        /// and label.
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register(nameof(E)
            , typeof(Enum_LadInputToolButton), typeof(LadInputToolButton)
            , new PropertyMetadata(Enum_LadInputToolButton.Previous, OnPropertyChanged_E));
        static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputToolButton i) { i.OnEChanged(e); }
        }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }
        protected void Update()
        {
            switch (this.E)
            {
                case Enum_LadInputToolButton.Previous:
                    this.UI_Icon.Source = Icon_Previous;
                    // The label is read from the resource class on each Update, so re-running
                    // Update through CheckNameHasChanged refreshes it.
                    this.TL_Name.Text = Common.Properties.Resources.PreviousPage;
                    break;
                case Enum_LadInputToolButton.Next:
                    this.UI_Icon.Source = Icon_Next;
                    this.TL_Name.Text = Common.Properties.Resources.NextPage;
                    break;
                case Enum_LadInputToolButton.Cancel:
                    this.UI_Icon.Source = Icon_Cancel;
                    this.TL_Name.Text = Common.Properties.Resources.Cancel;
                    break;
                case Enum_LadInputToolButton.Return:
                    this.UI_Icon.Source = Icon_Return;
                    this.TL_Name.Text = Common.Properties.Resources.Return;
                    break;
                // A value outside the four named members leaves the last icon and text in place.
                default:
                    break;
            }
        }
        internal void CheckNameHasChanged(object sender, RoutedEventArgs args)
        {
            this.Update();
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsEnabledProperty)
            {
                // Enabled gives full opacity and disabled gives 0.3. The label text is not dimmed
                // here.
                this.UI_Icon.Opacity = this.IsEnabled ? 1 : 0.3;
            }
        }
    }
}
