using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// The other PLC settings: watchdog, RTC error report, power-failure detect time, hardware restore.
    /// </summary>
    public partial class OtherView : UserControl {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IOtherParams), typeof(OtherView), new PropertyMetadata(null));
        public IOtherParams Core {
            get { return (IOtherParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public OtherView() {
            InitializeComponent();
        }
    }
}
