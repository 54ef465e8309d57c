/*
 * Declares block kinds, arrangement and behaviour flags, and execution task kinds; the three flag
 * enums use power-of-two values, so members combine bitwise.
 */
namespace Draverio.Core.DirectlyAsse.Ladders
{
    public enum Enum_DALadBlock
    {
        Empty,
        One,
        And,
        Or,
        Ex,
        Branch,
        Collection,
    }
    public enum Enum_DALadBlock_ArrangeFlags
    {
        None = 0,
        LeftRectangle = 1,
        RightRectangle = 2,
        SecondLeftRectangle = 4,
        SecondRightRectangle = 8,
    }
    /// <summary>
    /// Matches Enum_DAFbdBlock_Flags name for name and value for value up to
    /// KeepWhileConditionFalse, without the two entry flags.
    /// </summary>
    public enum Enum_DALadBlock_Flags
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
    }
    public enum Enum_DALadExeTask
    {
        ExecuteOnly,
        RegisterOutput,
    }
    /// <summary>
    /// None is 0, so a task with no flags set tests false for both RegisterCycle and KeepInput.
    /// </summary>
    public enum Enum_DALadExeTask_Flags
    {
        None = 0,
        RegisterCycle = 1,
        KeepInput = 2,
    }
}
