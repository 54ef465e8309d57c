/*
 * Lists ladder error kinds, numbered in order from ValueError at zero, so MissedValue is 1.
 * Appending keeps the existing numbers, while inserting in the middle shifts every later value.
 */
namespace Draverio.Common.Programs.Ladders;

public enum    
    Enum_ILadError
{
    ValueError = 0,
    MissedValue,
    LabelWithInput,
    NotMatched,
    AlreadySequCtrl,
    AlreadyHasLabel,
    MissedLabel,
    ExError,
    OutOfRange,
    Announce,
    MissInputCondition,
    StbError,
    MultiCoil,
    MultiTimer,
    MultiCounter,
    VariableCounterInCTD,
    JumpTargeMissing,
    JumpTargeMissing_UseRET,
    Unsupported_Order,
    Inst_HAs,
    // A same-address warning and a nested call, as 030 reports them
    SAME_ADDRESS_WARNING,
    NestedCall,

}
