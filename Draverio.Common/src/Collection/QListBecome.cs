/*
 * Presents any IList<T> as a read-only IQList<T> by forwarding Count and the indexer to it, so
 * changes to that list show through at once.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public class QListBecome<T>
        : IQList<T>
    {
        IList<T> originlist;

        public QListBecome(IList<T> _originlist)
        {
            originlist = _originlist;
        }

        public int Count { get { return originlist.Count; } }

        public T this[int id] { get { return originlist[id]; } }
    }
}
