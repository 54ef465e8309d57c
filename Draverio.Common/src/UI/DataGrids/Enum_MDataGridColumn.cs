/*
 * Bit flags for a data grid column's kind, meant to be combined with |.
 */
namespace Draverio.Common.UI.DataGrids
{
    public enum Enum_MDataGridColumn
    {
        None = 0x00000000,
        TextBox = 0x00000001,
        ComboBox = 0x00000002,
        LadValBox = 0x00000004,
        EditableTreeHeader = 0x00000008,

        CheckBox = 0x00000010,
        Int = 0x00000020,
        Double = 0x00000040,

        Image = 0x00010000,
        TreeHeader = 0x00020000,
        Button = 0x00040000,

        Row = 0x10000000,


        /// <summary>
        /// Keeps the low 16 bits, so TextBox|Int (0x21) stays 0x21 while Image|Button (0x50000)
        /// masks to 0; Text equals None (0).
        /// </summary>
        EditableMask = 0xffff,

        Text = None,
    }
}
