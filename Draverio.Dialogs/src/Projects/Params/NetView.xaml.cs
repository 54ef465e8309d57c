using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// The Ethernet link settings of the PLC: ports, monitor station and dynamic IP.
    /// </summary>
    public partial class NetView : UserControl {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(INetParams), typeof(NetView), new PropertyMetadata(null));
        public INetParams Core {
            get { return (INetParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public NetView() {
            InitializeComponent();
        }
    }
}
