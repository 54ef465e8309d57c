/*
 * A CAN baud rate: its int Value paired with a byte ConfigIndex.
 */
namespace Draverio.Common.Params
{
    public interface ICANBaudrate
    {
        int Value { get; }
        byte ConfigIndex { get; }
    }
}
