using System.Windows.Controls;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridView : Border
    {
    }
}
