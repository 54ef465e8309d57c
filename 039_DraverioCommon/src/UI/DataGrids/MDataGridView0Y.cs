using System.Windows.Controls;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridView0Y : UserControl, IMDataGridNotifyY
    {
        public int Y { get; set; }
    }
}
