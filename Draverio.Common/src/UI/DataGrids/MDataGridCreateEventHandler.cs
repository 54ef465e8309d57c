/*
 * Handler for data grid create events, taking a sender and MDataGridCreateEventArgs.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridCreateEventHandler(
        object sender, UI.DataGrids.MDataGridCreateEventArgs e);
}
