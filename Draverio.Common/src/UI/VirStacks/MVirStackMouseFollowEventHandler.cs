/*
 * Handler for virtual stack mouse-follow events, taking a sender and its event args.
 */
namespace Draverio.Common.UI.VirStacks
{
    public delegate void MVirStackMouseFollowEventHandler(
        object sender, UI.VirStacks.MVirStackMouseFollowEventArgs e);
}
