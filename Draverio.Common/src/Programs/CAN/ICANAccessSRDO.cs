/*
 * Wraps one Enum_CANAccessSRDO value as the AccessSRDO of an ICANSubParam.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANAccessSRDO
    {
        Enum_CANAccessSRDO E { get; }
    }
}
