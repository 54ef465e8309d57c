/*
 * Gives an object a readable and writable integer Y.
 */
namespace Draverio.Common.UI.DataGrids
{
    public interface IMDataGridNotifyY
    {
        int Y { get; set; }
    }
}
