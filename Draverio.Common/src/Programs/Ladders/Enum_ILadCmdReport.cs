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
    // What else a ladder command changed: operand values, special-use arguments, repaired
    // links, the saved ladder, both undo stacks, the current FBD network
    Valueable = 0x10,
    Specialability = 0x20,
    Repairability = 0x40,
    SAVE_LADDER = 0x80,
    CLEAR_CAN_UNDO = 0x100,
    CLEAR_CAN_REDO = 0x200,
    Cur = 0x400,
}
