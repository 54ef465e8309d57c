/*
 * List grid edit state: idle, edit done, or which editor kind is active.
 */
namespace Draverio.Common.UI.ListGrids
{
    public enum Enum_MListGridStatus
    {
        None,
        EditDone,
        TextBox,
        LadValBox,
        ComboBox,
    }
}
