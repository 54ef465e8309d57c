/*
 * Handler for list grid edit events, taking a sender and MListGridEditEventArgs.
 */
namespace Draverio.Common.UI.ListGrids
{
    public delegate void MListGridEditEventHandler(
        object sender, UI.ListGrids.MListGridEditEventArgs e);
}
