/*
 * Event delegate type passing the sender and an MDataGridCommandEventArgs.
 */
namespace Draverio.Common.UI
{
    public delegate void MDataGridCommandEventHandler(object sender, MDataGridCommandEventArgs e);
}
