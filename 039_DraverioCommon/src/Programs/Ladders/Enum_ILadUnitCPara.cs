using System;

namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// Feature flags. Unsupported is zero, so testing for it needs equality, not HasFlag.
/// </summary>
[Flags]
public enum      
    Enum_ILadUnitCPara
{
    Unsupported = 0,
    Supported = 0x0001,
    Pointer = 0x0002,
    Index = 0x0004,
    Minus = 0x0008,
    Divide = 0x0010,
    /// <summary>
    /// The combined members are unions, so IndexMinusDivide = 0x001C.
    /// </summary>
    IndexMinus = Index | Minus,
    IndexMinusDivide = Index | Minus | Divide,
    HardFloat = 0x0100,
    EnableCondition = 0x0200,
    PulseUsedId = 0x0400,
    ModbusUsedId = 0x0800,
    MCUsedId = 0x1000
}
