/*
 * Bit flags for text decorations that can be combined with bitwise OR, where None is zero.
 */
using Draverio.Common.Core;
using System;

namespace Draverio.MarkDown.Core
{
    [Flags()]
    public enum Enum_TextStyle
    {
        None = 0,
        Bold = 1,
        Itatic = 2,
        Underline = 4,
        DeleteLine = 8,
    }
}
