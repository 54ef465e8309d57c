/*
 * Shows one download runner and answers its password prompts. It also supplies value converters
 * that turn a runner into a connection label and into visibility for panels that depend on the
 * connection way. Setting the Core dependency property calls OnCoreChanged, which collapses the
 * whole control while Core is null. The confirm button reads the runner's SuperInfo kind and, for
 * password prompts, checks the typed password through the runner's own PasswordAssert delegate
 * before telling the runner to accept or reject. The converters all read Com.Way.E and return
 * Collapsed or empty text for any value that is not a runner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UI = System.Windows.Controls;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using System.Windows.Data;

namespace Draverio.Dialogs.Projects.Downloads
{
    /// <summary>
    /// DownloadRunnerView.xaml 的互動邏輯
    /// </summary>
    public partial class DownloadRunnerView : UI.UserControl
    {
        /// <summary>
        /// WPF runs OnPropertyChanged_Core only when the value actually changes, not for the
        /// registered default of null.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IDownloadRunner), typeof(DownloadRunnerView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IDownloadRunner Core { get { return (IDownloadRunner)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback hands off to the instance's virtual OnCoreChanged, so a subclass
            // can change how the control reacts to a new runner.
            if (d is DownloadRunnerView)
            {
                DownloadRunnerView v = (DownloadRunnerView)d;
                v.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Collapsed, not Hidden, so a view with no runner takes no space in the layout.
            Visibility = Core != null ? Visibility.Visible : Visibility.Collapsed;
        }

        public DownloadRunnerView()
        {
            this.InitializeComponent();
        }

        private void BN_ProgYes_Click(object sender, RoutedEventArgs e)
        {
            IDownloadRunner runner = Core;
            // The null-conditional chain makes the switch value null when there is no runner or no
            // SuperInfo, which falls to default and does nothing.
            switch (runner?.SuperInfo?.E)
            {
                case Enum_DownloadSuperiorInfo.DownloadPassword:
                case Enum_DownloadSuperiorInfo.UploadPassword:
                case Enum_DownloadSuperiorInfo.MonitorPassword:
                    // Reaching this case means runner and SuperInfo are non-null. If
                    // PasswordAssert is null, the result is null, which is not true, so a missing
                    // check delegate leads to PasswordReject rather than acceptance.
                    if (runner?.SuperInfo?.PasswordAssert?.Invoke(TX_Password.Password) == true)
                    {
                        // 当密码正确时, 继续
                        runner.PasswordAccept();
                    }
                    else
                    {
                        // 当密码错误时, 终止
                        runner.PasswordReject();
                    }
                    break;
                default: break;
            }
        }

        private void BN_ProgNo_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    [ValueConversion(typeof(IDownloadRunner), typeof(string))]
    class GetNameConverter : IValueConverter
    {
        /// <summary>
        /// Builds the connection label shown for a runner. For example, a Serial runner whose port
        /// name is COM3 yields the localized serial-port word, a full-width colon, then COM3.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is IDownloadRunner))
                return string.Empty;

            IDownloadRunner p = (IDownloadRunner)value;
            // Way kinds not listed below, and non-runner values, give an empty label rather than
            // throwing.
            switch (p.Com.Way.E)
            {
                case Enum_CommWay.Serial: return string.Format("{0}：{1}", Common.Properties.Resources.SerialPort, p.Com.PortParams.PortName);
                case Enum_CommWay.Usb: return string.Format("USB");
                case Enum_CommWay.UsbSerial: return string.Format("USB({0})", Common.Properties.Resources.TurnToSerialPort);
                // The resource text is passed as the format string with no arguments, so it comes
                // out unchanged unless it contains braces.
                case Enum_CommWay.Net: return string.Format(Common.Properties.Resources.EtherNetwork);
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The label is display-only; converting back yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Shown only when the way is exactly Serial. UsbSerial does not count, and non-runner
    /// values collapse.
    /// </summary>
    [ValueConversion(typeof(IDownloadRunner), typeof(Visibility))]
    class IsSerialConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is IDownloadRunner))
                return Visibility.Collapsed;

            IDownloadRunner p = (IDownloadRunner)value;
            // The comparison is on the exact enum value, so a UsbSerial runner returns Collapsed
            // here.
            return p.Com.Way.E == Enum_CommWay.Serial ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Shown only for plain USB. UsbSerial has its own converter.
    /// </summary>
    [ValueConversion(typeof(IDownloadRunner), typeof(Visibility))]
    class IsUsbConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is IDownloadRunner))
                return Visibility.Collapsed;

            IDownloadRunner p = (IDownloadRunner)value;
            return p.Com.Way.E == Enum_CommWay.Usb ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Shown only for UsbSerial, so at most one of the three way-specific panels is visible at a
    /// time.
    /// </summary>
    [ValueConversion(typeof(IDownloadRunner), typeof(Visibility))]
    class IsUsbSerialConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is IDownloadRunner))
                return Visibility.Collapsed;

            IDownloadRunner p = (IDownloadRunner)value;
            return p.Com.Way.E == Enum_CommWay.UsbSerial ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 下载目标的事件参数
    /// </summary>
    public class DownloadTargetEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the download target to event handlers. Target has a private setter, so it is
        /// fixed at construction.
        /// </summary>
        public DownloadTargetEventArgs(DownloadTargetItem _target)
        {
            Target = _target;
        }

        /// <summary>
        /// 目标
        /// </summary>
        public DownloadTargetItem Target { get; private set; }
    }
}
