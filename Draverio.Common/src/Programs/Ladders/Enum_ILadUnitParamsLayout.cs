/*
 * Lists the operand layouts a ladder unit can use, from Unknowned at zero through DerivedPulse.
 * The values run in sequence, so inserting one renumbers every value after it.
 */
namespace Draverio.Common.Programs.Ladders;

public enum    
    Enum_ILadUnitParamsLayout
{
    Unknowned = 0,
    LoadBit,
    OutputBit,
    SetBitRange ,
    ConvertRoute ,
    CompareWord,
    CompareDWord,
    CompareFloat,
    CompareBlock,
    CalculateOne,
    CalculateTwo,
    CalculateOneFloat,
    CalculateTwoFloat,
    Timer,
    Counter,
    ShiftBits,
    ShiftWords,
    PhasedPulse,
    PhasedPulse2,
    DerivedPulse
}
