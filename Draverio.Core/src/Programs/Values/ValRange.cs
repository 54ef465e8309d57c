/*
 * An index range of one base type: it contains Idx from Start.Idx up to, but not including,
 * Start.Idx + Count. Start 100, count 4 covers 100 to 103. CompareTo orders ranges by start alone.
 */
using Draverio.Common;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Core.Programs.Values
{
    public class ValRange : IValRange
    {
        public ValRange(IValInfo _start, int _count)
        {
            this.start = _start;
            this.count = _count;
        }
        private IValInfo start;
        private int count;
        public IValInfo Start => start;
        public int Count => count;

        public bool Contains(IValInfo vi)
        {
            if (vi.Bas.E != start.Bas.E)
                return false;
            if (vi.Idx < start.Idx)
                return false;
            if (vi.Idx >= start.Idx + count)
                return false;
            return true;
        }

        public int CompareTo(IValRange that) { return start.CompareTo(that.Start); }
    }
}
