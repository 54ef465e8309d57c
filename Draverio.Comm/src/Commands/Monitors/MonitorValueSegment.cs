/*
 * Holds the value description a monitor segment refers to, plus a length that defaults to 1 when
 * only the value is given. The part and bit write segments wrap their value in one of these, and
 * the immediate-data segment derives from it.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Comm.Commands.Monitors
{
    public class MonitorValueSegment : Draverio.Common.Mains.Monitor.IMonitorValueSegment
    {
        private IValInfo bas;
        private int length;

        public MonitorValueSegment(IValInfo _bas) : this(_bas, 1)
        {
        }

        public MonitorValueSegment(IValInfo _bas, int _len) : base()
        {
            this.bas = _bas;
            this.length = _len;
        }

        public IValInfo Base
        {
            get
            {
                return bas;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                this.length = value;
            }
        }
    }
}
