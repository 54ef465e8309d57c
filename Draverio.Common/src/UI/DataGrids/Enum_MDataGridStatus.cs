/*
 * Data grid edit state: idle, edit done, or which editor kind is active.
 */
namespace Draverio.Common.UI.DataGrids
{
    public enum Enum_MDataGridStatus
    {
        None,
        EditDone,
        TextBox,
        LadValBox,
        ComboBox,
        ValueBox,
    }
}
