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
    MCUsedId = 0x1000,
    /// <summary>
    /// How the 030 core passes an operand to C: by value (Word), by address (Pointer), as a
    /// constant, or through the _buffer slot of the operand; the compound modes are unions, so
    /// BufferConstPointer = Buffer | Constant | Pointer = 0x00C2.
    /// </summary>
    Word = 0x0020,
    Constant = 0x0040,
    Buffer = 0x0080,
    ConstPointer = Constant | Pointer,
    BufferWord = Buffer | Word,
    BufferPointer = Buffer | Pointer,
    BufferConstWord = Buffer | Constant | Word,
    BufferConstPointer = Buffer | Constant | Pointer,
    StoreConstNoPointer = 0x2000 | Constant,
    StoreConstPointer = 0x2000 | Constant | Pointer,
    NoPtr = 0x4000,
    NeedConvert = 0x8000,
    Special = 0x10000,
    Auto = 0x20000,
    DisplayOutput = 0x40000,
    CompileInput = 0x80000,
    IN = 0x100000,
    OUT = 0x200000,
    MUST = 0x400000,
    NEAR_BIT = 0x800000,
    NEAR_WORD = 0x1000000,
    NoSoftDevice = 0x2000000,
    Variable = 0x4000000,
    DirectValToArray = 0x8000000
}
