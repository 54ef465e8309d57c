/*
 * Shows an ON/OFF pair of buttons for a boolean FBD value and writes the chosen state to the
 * running device. Setting FbdVal copies its LadVal, and a new LadVal reads the current state into
 * IsOn. IsOn drives the pressed look of both buttons. Unless the change came from a read, IsOn
 * also writes through App.MC.ComRunner.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders.Values
{
    /// <summary>
    /// LadBoolButton.xaml 的交互逻辑
    /// </summary>
    public partial class LadBoolButton : UserControl
    {
        public LadBoolButton()
        {
            InitializeComponent();
        }

        public IFbdVal FbdVal
        {
            get { return (IFbdVal)GetValue(FbdValProperty); }
            set { SetValue(FbdValProperty, value); }
        }
        public static readonly DependencyProperty FbdValProperty =
            DependencyProperty.Register("FbdVal", typeof(IFbdVal), typeof(LadBoolButton),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_FbdVal)));
        private static void OnPropertyChanged_FbdVal(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadBoolButton)
                ((LadBoolButton)d).OnFbdValChanged(e);
        }
        protected virtual void OnFbdValChanged(DependencyPropertyChangedEventArgs e)
        {
            LadVal = FbdVal?.LadVal;
        }

        public ILadVal LadVal
        {
            get { return (ILadVal)GetValue(LadValProperty); }
            set { SetValue(LadValProperty, value); }
        }
        public static readonly DependencyProperty LadValProperty =
            DependencyProperty.Register("LadVal", typeof(ILadVal), typeof(LadBoolButton),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_LadVal)));
        private static void OnPropertyChanged_LadVal(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadBoolButton)
                ((LadBoolButton)d).OnLadValChanged(e);
        }
        /// <summary>
        /// Cleared while IsOn is being set from the value itself, so that refreshing the display
        /// does not send the same state back as a write.
        /// </summary>
        private bool ismonitorwrite = true;
        protected virtual void OnLadValChanged(DependencyPropertyChangedEventArgs e)
        {
            ismonitorwrite = false;
            // The button is on only when GetUInt returns exactly 1; 0, 2 or a null LadVal all show
            // as off.
            IsOn = LadVal?.GetUInt() == 1;
            ismonitorwrite = true;
        }

        public bool IsOn
        {
            get { return (bool)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register("IsOn", typeof(bool), typeof(LadBoolButton),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsOn)));
        private static void OnPropertyChanged_IsOn(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadBoolButton)
                ((LadBoolButton)d).OnIsOnChanged(e);
        }
        protected virtual void OnIsOnChanged(DependencyPropertyChangedEventArgs e)
        {
            // Exactly one of the two buttons looks pressed at a time.
            BN_ON.IsPressed = IsOn;
            BN_OFF.IsPressed = !IsOn;
            // WPF calls this only when IsOn actually changes, so clicking ON while already on
            // sends no write.
            if (ismonitorwrite && LadVal != null)
                App.MC.ComRunner.Write(LadVal.Store, IsOn);
        }

        /// <summary>
        /// Clicks set IsOn with the guard left true, which is the path that writes to the device.
        /// </summary>
        private void BN_ON_MouseDown(object sender, MouseButtonEventArgs e) { IsOn = true; }
        private void BN_OFF_MouseDown(object sender, MouseButtonEventArgs e) { IsOn = false; }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Re-reads the value whenever the control becomes visible or hidden, with writes
            // suppressed, so a reshown button reflects the current value.
            if (e.Property == UIElement.IsVisibleProperty)
            {
                ismonitorwrite = false;
                IsOn = LadVal?.GetUInt() == 1;
                ismonitorwrite = true;
            }
        }
    }
}
