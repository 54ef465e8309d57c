/*
 * Combinable bit flags for the sides of a position, so Left | Up is 0x05.
 */
using System;

namespace Draverio.Common.Programs.Ladders;

[Flags]
public enum     
    Enum_GlobalPositionAttributes
{
    None = 0,
    Left = 0x01,
    Right = 0x02,
    Up = 0x04,
    Down = 0x08
}
