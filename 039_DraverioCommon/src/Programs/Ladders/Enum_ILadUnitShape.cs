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
    Null
}
