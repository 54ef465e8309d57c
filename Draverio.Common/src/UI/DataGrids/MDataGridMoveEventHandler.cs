/*
 * Handler for data grid move events, taking a sender and MDataGridMoveEventArgs.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridMoveEventHandler(
    object sender, UI.DataGrids.MDataGridMoveEventArgs e);
}
