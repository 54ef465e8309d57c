namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// These are flags, so a report can cover several parts, for example Lad | Fbd = 5.
/// </summary>
[System.Flags]
public enum         
    Enum_ILadCmdReport
{
    None = 0,
    Lad = 1,
    Stl = 2,
    Fbd = 4,
    PulseUsedId = 8,
}
