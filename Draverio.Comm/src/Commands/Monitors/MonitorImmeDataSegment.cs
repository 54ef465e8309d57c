/*
 * Extends a monitored value segment with a byte array. The array is supplied at construction,
 * stored as given and exposed read-only through Data.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Comm.Commands.Monitors
{
    public class MonitorImmeDataSegment : MonitorValueSegment, IMonitorImmeDataSegment
    {
        private byte[] data;

        public MonitorImmeDataSegment(IValInfo _bas, int _len, byte[] _data) : base(_bas, _len)
        {
            data = _data;
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
        }
    }
}
