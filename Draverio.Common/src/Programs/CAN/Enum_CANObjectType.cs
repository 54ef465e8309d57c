/*
 * Lists CAN object kinds, numbered from VAR at 0 to NULL at 3.
 */
namespace Draverio.Common.Programs.CAN
{
    public enum Enum_CANObjectType
    {
        VAR,
        ARRAY,
        RECORD,
        NULL,
    }
}
