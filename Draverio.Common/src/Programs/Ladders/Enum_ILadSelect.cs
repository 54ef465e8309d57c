namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// Selection states of the ladder editor.
/// </summary>
public enum    
    Enum_ILadSelect
{
    Idle = 0,
    Single,
    Multi,
    MuitiCross,
    Table,
    MultiTable,
    Dragging,
    // A unit being renamed in place; the whole program
    RenameTemp,
    ALL
}
