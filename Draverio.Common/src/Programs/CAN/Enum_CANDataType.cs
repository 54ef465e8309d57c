/*
 * Lists the CAN object data types, numbered 0 to 15 in declaration order, with BOOLEAN at 0 and
 * TIME_OF_DAY at 15.
 */
namespace Draverio.Common.Programs.CAN
{
    public enum Enum_CANDataType
    {
        BOOLEAN,
        INTEGER8,
        INTEGER16,
        INTEGER32,
        INTEGER64,
        UNSIGNED8,
        UNSIGNED16,
        UNSIGNED32,
        UNSIGNED64,
        REAL32,
        REAL64,
        VISIBLE_STRING,
        OCTET_STRING,
        UNICODE_STRING,
        DOMAIN,
        TIME_OF_DAY,
    }
}
