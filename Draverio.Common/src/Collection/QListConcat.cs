/*
 * Presents several IQList<T> instances as one read-only list laid end to end. The array of lists
 * is copied, but each list is read live, so Count and the indexer reflect later changes to any of
 * them. Count adds up the inner counts on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public class QListConcat<T>
        : IQList<T>
    {
        List<IQList<T>> lists;

        public QListConcat(params IQList<T>[] _lists)
        {
            this.lists = _lists.ToList();
        }
        public int Count
        {
            get
            {
                var ret = 0;
                foreach (var l in this.lists)
                {
                    ret += l.Count;
                }
                return ret;
            }
        }
        public T this[int id]
        {
            get
            {
                if (id < 0)
                {
                    return default(T);
                }

                // Walks the lists, subtracting each Count until the id falls inside one. Example:
                // with counts 3 and 2, id 4 becomes index 1 of the second list. Ids past the total
                // return default(T).
                foreach (var l in this.lists)
                {
                    if (id < l.Count)
                    {
                        return l[id];
                    }
                    else
                    {
                        id -= l.Count;
                    }
                }
                return default(T);
            }
        }
    }
}
