/*
 * Declares block kinds and a flags enum whose members are distinct powers of two, so several
 * combine with bitwise OR. InputEntry and OutputEntry sit at bits 16 and 17, clear of the low ten
 * flags.
 */
namespace Draverio.Core.DirectlyAsse.FBDs
{
    public enum Enum_DAFbdBlock
    {
        Empty,
        Rectangle,
        Value,
        Branch,
        Collection,
    }
    public enum Enum_DAFbdBlock_Flags
    {
        None = 0,
        InputLogic = 1,
        OutputLogic = 2,
        InputConvert = 4,
        GlobalSave = 8,
        Leftside = 16,
        ContainsMathmaticRegister = 32,
        ContainsShiftRegister = 64,
        OutputWithRisingEdge = 128,
        ResetWhileConditionFalse = 256,
        KeepWhileConditionFalse = 512,
        InputEntry = 65536,
        OutputEntry = 131072,
    }
}
