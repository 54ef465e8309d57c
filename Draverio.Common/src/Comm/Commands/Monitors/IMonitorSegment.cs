/*
 * A disposable part of a monitor package that reports how many bytes it writes and reads, and
 * copies them through a buffer range; each call returns an ICommError.
 */
using System;

namespace Draverio.Common.Comm.Commands.Monitors
{
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Mains.Monitor;

    public interface IMonitorSegment : IDisposable
    {
        IMonitorPackage Parent { get; set; }
        IMonitorValueSegment ValueSegment { get; }
        int SizeOfWrite { get; }
        int SizeOfRead { get; }

        ICommError Write(byte[] data, int start, int count);
        ICommError Read(byte[] data, int start, int count);
    }
}
