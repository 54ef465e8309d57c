/*
 * Enumerates an IQList<T> by index and reads Count at every step, so it follows the list as it
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Collection
{
    public class QListEnum<T>
        : IEnumerator<T>
    {
        IQList<T> core;
        int id;

        public QListEnum(IQList<T> _core)
        {
            this.core = _core;
            // Starts before the first item, so MoveNext must be called before Current yields an
            // item.
            this.id = -1;
        }

        public void Dispose()
        {
            this.core = null;
            this.id = -1;
        }

        public T Current
        {
            get
            {
                // Before the start, past the end, or after Dispose, Current gives default(T)
                // instead of throwing.
                if (this.core == null || this.id < 0 || this.id >= this.core.Count)
                {
                    return default(T);
                }

                return this.core[this.id];
            }
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // After Dispose core is null, so MoveNext returns false.
            return this.core != null && ++this.id < this.core.Count;
        }

        public void Reset()
        {
            this.id = -1;
        }
    }
}
