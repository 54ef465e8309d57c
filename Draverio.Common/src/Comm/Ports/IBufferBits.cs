/*
 * A buffer bits value with a settable config index byte, plus a clone.
 */
namespace Draverio.Common.Comm.Ports
{
    public interface IBufferBits
    {
        int Value { get; }
        byte ConfigIndex { get; set; }

        IBufferBits Clone();
    }
}
