/*
 * Handler for toolbar tree changes, taking a sender and its event args.
 */
namespace Draverio.Common.UI.ToolBars
{
    public delegate void MToolBarTreeChangedEventHandler(
    object sender, UI.ToolBars.MToolBarTreeChangedEventArgs e);
}
