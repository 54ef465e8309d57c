/*
 * Handler for data grid expand-drop events, taking a sender and MDataGridExpandDropEventArgs.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridExpandDropEventHandler(
        object sender, UI.DataGrids.MDataGridExpandDropEventArgs e);
}
