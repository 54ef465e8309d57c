/*
 * Data grid sort request: none, increasing order or decreasing order.
 */
namespace Draverio.Common.UI.DataGrids
{
    public enum Enum_MDataGridSortTask
    {
        None,
        Increase,
        Decrease,
    }
}
