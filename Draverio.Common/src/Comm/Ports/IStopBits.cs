/*
 * A StopBits value with a settable config index byte, plus a clone.
 */
using System.IO.Ports;

namespace Draverio.Common.Comm.Ports
{
    public interface IStopBits
    {
        StopBits Value { get; }
        byte ConfigIndex { get; set; }

        IStopBits Clone();
    }
}
