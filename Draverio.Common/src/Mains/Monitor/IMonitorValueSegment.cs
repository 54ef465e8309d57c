/*
 * Describes a monitored span that starts at an IValInfo and has a Length. The immediate-data
 * variant also carries a byte array.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Monitor
{
    public interface IMonitorValueSegment
    {
        IValInfo Base { get; }
        int Length { get; }
    }
    public interface IMonitorImmeDataSegment :
        IMonitorValueSegment
    {
        byte[] Data { get; }
    }
}
