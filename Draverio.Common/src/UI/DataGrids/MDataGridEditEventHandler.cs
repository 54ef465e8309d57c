/*
 * Handler for data grid edit events, taking a sender and MDataGridEditEventArgs.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridEditEventHandler(
        object sender, UI.DataGrids.MDataGridEditEventArgs e);
}
