namespace Draverio.Common.Programs.Ladders;

public enum    
    Enum_ILadArgAccess
{
    IN = 0,
    OUT,
    INOUT
}
