/*
 * Handler for data grid selection changes, taking a sender and its event args.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridSelectionChangedEventHandler(
        object sender, UI.DataGrids.MDataGridSelectionChangedEventArgs e);
}
