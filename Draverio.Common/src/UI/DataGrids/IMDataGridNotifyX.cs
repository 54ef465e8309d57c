/*
 * Gives an object a readable and writable integer X.
 */
namespace Draverio.Common.UI.DataGrids
{
    public interface IMDataGridNotifyX
    {
        int X { get; set; }
    }
}
