/*
 * List-grid cell flags; EditableMask covers TextBox, ComboBox and LadValBox but not Image or Row.
 */
namespace Draverio.Common.UI
{
    public enum Enum_MListGrid
    {
        None = 0,
        Image = 1 << 16,
        TextBox = 1 << 0,
        ComboBox = 1 << 1,
        LadValBox = 1 << 2,
        Row = 1 << 28,
        EditableMask = 0xFFFF,
    }
}
