/*
 * Handler for list grid selection changes, taking a sender and its event args.
 */
namespace Draverio.Common.UI.ListGrids
{
    public delegate void MListGridSelectionChangedEventHandler(
    object sender, UI.ListGrids.MListGridSelectionChangedEventArgs e);
}
