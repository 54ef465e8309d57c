using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// The holding (latched) ranges of D, M, S, C and CV, and whether download clears them.
    /// </summary>
    public partial class HoldingView : UserControl {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IHoldParams), typeof(HoldingView), new PropertyMetadata(null));
        public IHoldParams Core {
            get { return (IHoldParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public HoldingView() {
            InitializeComponent();
        }
    }
}
