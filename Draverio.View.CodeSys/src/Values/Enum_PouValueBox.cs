/*
 * Names the four modes a value box can run in.
 */
namespace Draverio.View.CodeSys.Values
{
    public enum Enum_PouValueBox
    {
        Edit,
        WriteValue,
        BlockName,
        UnitName
    }
}
