namespace Draverio.Common.Programs.Ladders;

public enum    
    Enum_ILadArgAccess
{
    IN = 0,
    OUT,
    INOUT,
    // Names 008 (HSCS, ATCH) uses: an argument that is only read
    Get = IN, ReadOnly = IN,
}
