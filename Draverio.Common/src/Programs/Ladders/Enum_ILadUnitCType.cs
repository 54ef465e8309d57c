/*
 * Combinable bit flags: Call | Inline is 0x0202, and Suppoorted | Call is 0x0003.
 */
using System;

namespace Draverio.Common.Programs.Ladders;

[Flags]
public enum          
    Enum_ILadUnitCType
{
    Unsupported = 0,
    Suppoorted = 0x0001,
    Call = 0x0002,
    CallExtern = 0x0004,
    HardFloat = 0x0100,
    Inline = 0x0200,
    EnableCondition = 0x0400
}
