/*
 * Lists PDO access choices, numbered by declaration order starting at 0.
 */
namespace Draverio.Common.Programs.CAN
{
    public enum Enum_CANAccessPDO
    {
        no,
        t,
        r,
        tr,
    }
}
