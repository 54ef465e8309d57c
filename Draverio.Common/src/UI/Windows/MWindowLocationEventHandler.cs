/*
 * Handler for window location events, taking a sender and MWindowLocationEventArgs.
 */
namespace Draverio.Common.UI.Windows
{
    public delegate void MWindowLocationEventHandler(
        object sender, UI.Windows.MWindowLocationEventArgs e);
}
