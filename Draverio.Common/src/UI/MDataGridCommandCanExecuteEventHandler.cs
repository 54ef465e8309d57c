/*
 * Event delegate type passing the sender and an MDataGridCommandCanExecuteEventArgs.
 */
namespace Draverio.Common.UI
{
    public delegate void MDataGridCommandCanExecuteEventHandler(object sender, MDataGridCommandCanExecuteEventArgs e);
}
