/*
 * Handler for tree view events, taking a sender and MTreeViewEventArgs.
 */
namespace Draverio.Common.UI.TreeViews
{
    public delegate void MTreeViewEventHandler(
        object sender, UI.TreeViews.MTreeViewEventArgs e);
}
