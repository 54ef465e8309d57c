/*
 * Code-behind for a panel that only loads its XAML layout and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Arguments
{
    /// <summary>
    /// HMIBLOCKPanel.xaml 的交互逻辑
    /// </summary>
    public partial class HMIBLOCKPanel : UserControl
    {
        public HMIBLOCKPanel()
        {
            InitializeComponent();
        }
    }
}
