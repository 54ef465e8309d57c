using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Collection
{
    /// <summary>
    /// Hands out ids without overlap. Add records ids already taken, each with the object that
    /// holds it and the number of consecutive ids it takes; Alloc gives an object the lowest
    /// free run of the asked length and records it.
    /// </summary>
    public class FragmentHeap : IDisposable
    {
        private List<(object Owner, int Start, int Span)> fragments = new List<(object, int, int)>();

        public void Add(object owner, int start, int span)
        {
            if (start < 0 || span <= 0)
                return;
            fragments.Add((owner, start, span));
        }

        /// <summary>
        /// Orders the recorded runs, once every taken id is added and before the ids are handed
        /// out.
        /// </summary>
        public void StartAlloc()
        {
            fragments.Sort((a, b) => a.Start.CompareTo(b.Start));
        }

        public int Alloc(object owner, int span)
        {
            span = Math.Max(span, 1);
            var start = 0;
            foreach (var f in fragments.OrderBy(f => f.Start))
            {
                if (f.Start >= start + span)
                    break;
                start = Math.Max(start, f.Start + f.Span);
            }
            fragments.Add((owner, start, span));
            return start;
        }

        public void Dispose()
        {
            fragments.Clear();
        }
    }
}
