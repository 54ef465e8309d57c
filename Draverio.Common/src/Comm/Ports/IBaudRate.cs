/*
 * A baud rate value with a settable config index byte, plus a clone.
 */
namespace Draverio.Common.Comm.Ports
{
    public interface IBaudRate
    {
        int Value { get; }
        byte ConfigIndex { get; set; }

        IBaudRate Clone();
    }
}
