/*
 * Code-behind for a popup user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.Values {
    public partial class PouValuePopup : UserControl {
        public PouValuePopup() {
            InitializeComponent();
        }
    }
}
