/*
 * Event delegate type passing the sender and a FindRequestEventArgs.
 */
namespace Draverio.Common.UI
{
    public delegate void FindRequestEventHandler(object sender, FindRequestEventArgs e);
}
