/*
 * Hosts the USB link settings page. Core holds the IUsbParams shown there; the property has no
 * change callback, so swapping it runs no code in this class.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// The USB link settings: timeout and automatic relink.
    /// </summary>
    public partial class UsbView : UserControl {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUsbParams), typeof(UsbView), new PropertyMetadata(null));
        public IUsbParams Core {
            get { return (IUsbParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public UsbView() {
            InitializeComponent();
        }
    }
}
