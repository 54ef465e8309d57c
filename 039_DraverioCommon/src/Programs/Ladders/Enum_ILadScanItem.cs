namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// Kinds of item that a ladder scan visits.
/// </summary>
public enum    
    Enum_ILadScanItem
{
    ProgramTitle = 0,
    NetworkTitle,
    Unit,
    Comment,
    Table,
    Error
}
