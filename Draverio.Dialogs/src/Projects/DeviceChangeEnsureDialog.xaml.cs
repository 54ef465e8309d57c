/*
 * Confirmation dialog that shows an old and a new device name plus a list of consequences, and
 * reports the user's answer only through the Yes and No events. The three dependency properties
 * carry no change callbacks, so setting them only updates whatever binds to them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// DeviceChangeEnsureDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceChangeEnsureDialog : UserControl, IDialog
    {
        public DeviceChangeEnsureDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 标题。
        /// </summary>
        public object Title => App.LS["Dialog.DeviceChangeEnsure"];
        /// <summary>
        /// 旧设备。
        /// </summary>
        public string OldDevice
        {
            // Defaults to null when unset, so bindings may show nothing until a name is assigned.
            get => (string)GetValue(OldDeviceProperty);
            set => SetValue(OldDeviceProperty, value);
        }
        /// <summary>
        /// 旧设备。
        /// </summary>
        public static readonly DependencyProperty
            OldDeviceProperty = DependencyProperty.Register
            (
                "OldDevice", typeof(string), typeof(DeviceChangeEnsureDialog),
                new PropertyMetadata(null)
            );
        /// <summary>
        /// 新设备。
        /// </summary>
        public string NewDevice
        {
            get => (string)GetValue(NewDeviceProperty);
            set => SetValue(NewDeviceProperty, value);
        }
        /// <summary>
        /// 新设备。
        /// </summary>
        public static readonly DependencyProperty
            NewDeviceProperty = DependencyProperty.Register
            (
                "NewDevice", typeof(string), typeof(DeviceChangeEnsureDialog),
                new PropertyMetadata(null)
            );
        /// <summary>
        /// 发生情形。
        /// </summary>
        public IList<string> Happens
        {
            // The default is one zero-length array shared by every instance. Calling Add on it
            // throws NotSupportedException, so assign a new list instead of changing the default.
            get => (IList<string>)GetValue(HappensProperty);
            set => SetValue(HappensProperty, value);
        }
        /// <summary>
        /// 发生情形。
        /// </summary>
        public static readonly DependencyProperty
            HappensProperty = DependencyProperty.Register
            (
                "Happens", typeof(IList<string>), typeof(DeviceChangeEnsureDialog),
                new PropertyMetadata(new string[0])
            );

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The sender becomes this dialog, and the click arguments pass through unchanged.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Closing the dialog and keeping or changing the device is left to the No subscriber.
            No?.Invoke(this, e);
        }
    }
}
