/*
 * Flags combine bitwise, so Bold | Italic is 0x03, and Normal (0) means no bit is set.
 */
using System;

namespace Draverio.Common.UDVs.Objects
{
    [Flags]
    public enum UDVFontStyle
    {
        Normal = 0x00,

        Bold = 0x01,

        Italic = 0x02,

        Underline = 0x04
    }
}
