/*
 * Handler for data grid expand-dragging events, taking a sender and its event args.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridExpandDraggingEventHandler(
    object sender, UI.DataGrids.MDataGridExpandDraggingEventArgs e);
}
