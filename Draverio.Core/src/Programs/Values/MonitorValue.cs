/*
 * Describes a monitored range as a base value info plus a length, which starts at 0. A subtype
 * also carries an immediate byte payload.
 */
namespace Draverio.Core.Programs.Values
{
    using Draverio.Common.Mains.Monitor;
    using Draverio.Common.Programs.Values;

    public class MonitorValueSegment : IMonitorValueSegment
    {
        private IValInfo bas;
        private int length;

        public MonitorValueSegment(IValInfo _bas)
        {
            this.bas = _bas;
            this.length = 0;
        }

        public IValInfo Base
        {
            get => this.bas;
            set => this.bas = value;
        }

        public int Length
        {
            get => this.length;
            set => this.length = value;
        }
    }

    public class MonitorImmeDataSegment : MonitorValueSegment, IMonitorImmeDataSegment
    {
        private byte[] data;
        public MonitorImmeDataSegment(IValInfo _bas, int _len, byte[] _data) : base(_bas)
        {
            // The length is taken as given and is not checked against the array's size.
            this.Length = _len;
            this.data = _data;
        }
        public byte[] Data => this.data;
    }
}
