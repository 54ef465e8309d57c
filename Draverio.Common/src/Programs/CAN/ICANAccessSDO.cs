/*
 * Wraps one Enum_CANAccessSDO value as the AccessSDO of an ICANSubParam.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANAccessSDO
    {
        Enum_CANAccessSDO E { get; }
    }
}
