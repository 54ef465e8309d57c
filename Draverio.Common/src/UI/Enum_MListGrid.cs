/*
 * value & EditableMask (0xFFFF) keeps TextBox, ComboBox and LadValBox and clears Image (0x10000)
 * and Row (0x10000000).
 */
using System;

namespace Draverio.Common.UI
{
    [Flags]
    public enum Enum_MListGrid : int
    {
        None = 0x0000,

        TextBox = 0x0001,

        ComboBox = 0x0002,

        LadValBox = 0x0004,

        Image = 0x10000,

        Row = 0x10000000,

        EditableMask = 0xFFFF,
    }
}
