/*
 * Wraps one Enum_CANAccessPDO value as the AccessPDO of an ICANSubParam.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANAccessPDO
    {
        Enum_CANAccessPDO E { get; }
    }
}
