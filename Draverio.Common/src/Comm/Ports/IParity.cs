/*
 * A Parity value with a settable config index byte, plus a clone.
 */
using System.IO.Ports;

namespace Draverio.Common.Comm.Ports
{
    public interface IParity
    {
        Parity Value { get; }
        byte ConfigIndex { get; set; }

        IParity Clone();
    }
}
