/*
 * Handler for virtual stack events, taking a sender and MVirStackEventArgs.
 */
namespace Draverio.Common.UI.VirStacks
{
    public delegate void MVirStackEventHandler(
    object sender, UI.VirStacks.MVirStackEventArgs e);
}
