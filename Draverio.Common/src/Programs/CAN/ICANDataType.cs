/*
 * Pairs an Enum_CANDataType value with its size as an unsigned int.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANDataType
    {
        Enum_CANDataType E { get; }

        uint SizeOf { get; }
    }
}
