/*
 * Base for monitor packages that carry an ordered list of segments. Read and Write here only point
 * every segment's Parent back at this package and report no error, with Write reporting zero bytes
 * written. MonitorSegment picks its sizes and byte layout from the type of that Parent, so the
 * Parent must be set before a segment is sized or encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Comm.Commands.Monitors
{
    public abstract class MonitorPackage : CommPackage, IMonitorPackage
    {
        protected List<IMonitorSegment> segments;
        protected bool splitpackage;
        protected int   stationnumber = 1;

        protected MonitorPackage()
        {
            segments = new List<IMonitorSegment>();
        }

        public int StationNumber { get { return stationnumber; } set { stationnumber = value; } }

        public IList<IMonitorSegment> Segments { get { return segments; } }
        public int     Count            { get { return segments.Count();                          } }
        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        public IMonitorSegment this[int id] { get { if (id < 0 || id >= segments.Count()) return null; return segments[id]; } }

        public bool SplitPackage { set { splitpackage = value; } get { return splitpackage; } }

        /// <summary>
        /// Removes a 2-byte header from each 62-byte chunk and joins the 60-byte bodies. For count
        /// 130, two full chunks give 120 bytes copied from start+2 and start+64, and the 6-byte
        /// tail adds 4 bytes from start+126, so the result is 124 bytes. A tail of 2 bytes or less
        /// adds nothing.
        /// </summary>
        protected virtual byte[] GetSplitedData(byte[] data, int start, int count)
        {
            int sect = 60;
            int packnumber = count / (sect + 2);
            int lastpacknumber = count % (sect + 2);
            // The buffer is sized with the tail length less its 2-byte header.
            byte[] _data = new byte[packnumber * sect + Math.Max(0, lastpacknumber - 2)];
            for (int i = 0; i < packnumber; ++i)
                Array.Copy(data, start + 2 + (sect + 2) * i, _data, sect * i, sect);
            if (lastpacknumber > 2)
                Array.Copy(data, start + 2 + (sect + 2) * packnumber, _data, sect * packnumber, lastpacknumber - 2);
            return _data;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            foreach (IMonitorSegment seg in segments)
                seg.Parent = this;
            return null;
        }

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            foreach (IMonitorSegment seg in segments)
                seg.Parent = this;
            return null;
        }
    }
}
