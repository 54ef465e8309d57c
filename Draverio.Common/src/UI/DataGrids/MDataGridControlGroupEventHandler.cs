/*
 * Handler for data grid control group events whose arguments are typed by T.
 */
namespace Draverio.Common.UI.DataGrids
{
    public delegate void MDataGridControlGroupEventHandler<T>(
    object sender, UI.DataGrids.MDataGridControlGroupEventArgs<T> e);
}
