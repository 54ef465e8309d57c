/*
 * A data bits value with a settable config index byte, plus a clone.
 */
namespace Draverio.Common.Comm.Ports
{
    public interface IDataBits
    {
        int Value { get; }
        byte ConfigIndex { get; set; }

        IDataBits Clone();
    }
}
