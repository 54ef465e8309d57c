namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// These are flags, so they combine, for example Up | Right = 9.
/// </summary>
[System.Flags()]
public enum        
    Enum_ILadDirect
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 4,
    Right = 8,
    // The S7 line commands (014 S7LadCmdLine): a line one cell further right, and a line to the end
    RRight = 16,
    End = 32
}
