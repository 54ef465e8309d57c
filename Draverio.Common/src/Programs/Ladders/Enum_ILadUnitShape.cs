namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// The drawn shape of a ladder unit.
/// </summary>
public enum      
    Enum_ILadUnitShape
{
    Input = 0,
    Output,
    OutputRect,
    Special,
    HLine,
    VLine,
    Null,
    // Shapes the 030 core tells apart (series contacts, S7 blocks and multi-row units, FBD gates)
    SERIES,
    BLOCK_ACT,
    U1,
    U2,
    LINEUD,
    Or,
    And,
    Base,
    // 038 compiler back end
    InputOutput,
    UnarCode,
    Custom,
    LeftRightRectangle,
    // 034: the ladder view's unit buttons, scanner and hit tests
    FuncUse,
    Value,
    Outline,
    两行行号,
    OutputChar,
    InputChar,
    DEFAULT,
    方波,
    跳转跳走,
    Comment,
    Other,
    Unit,
    Pin,
    Jump,
    Round,
    ESUB_CALLSUB,
}
