/*
 * Delegate signatures for data-grid command can-execute checks and command events.
 */
namespace Draverio.Common.UI
{
    public delegate void MDataGridCommandCanExecuteEventHandler(object sender, MDataGridCommandCanExecuteEventArgs e);
    public delegate void MDataGridCommandEventHandler(object sender, MDataGridCommandEventArgs e);
}
