/*
 * A trie holding one value per byte sequence, which it consumes four bytes per level. Each chunk
 * is read as a uint in machine byte order and used as the key into a node's children. Set creates
 * nodes as needed and stores the value where no bytes remain; Get follows the same chunks without
 * creating any.
 */
using System;
using Draverio.Common.Threads;



namespace Draverio.Common.Collection
{
    /// <summary>
    /// 追踪树，以便于追踪字符串和数据的应该对应的值。
    /// </summary>
    public class TraceTree<TValue>
    {
        private TValue data;
        private uint step;
        private RBTree<uint, TraceTree<TValue>> children = new RBTree<uint, TraceTree<TValue>>();

        /// <summary>
        /// This node's own data, the value for an empty sequence, is kept.
        /// </summary>
        public void Clear()
        {
            futex.Invoke(() =>
            {
                this.children.Clear();
            });
        }
        public void Set(byte[] trace, int start, int count, TValue setvalue)
        {
            futex.Invoke(() =>
            {
                _Set(trace, start, count, setvalue);
            });
        }
        /// <summary>
        /// Returns true whenever the path exists, so a node that only lies on the way to a longer
        /// sequence reports success with default data.
        /// </summary>
        public bool Get(byte[] trace, int start, int count, out TValue getvalue)
        {
            TValue _getvalue = default(TValue);
            var result = futex.Invoke(() =>
            {
                return _Get(trace, start, count, out _getvalue);
            });
            getvalue = _getvalue;
            return result;
        }
        protected unsafe void _Set(byte[] trace, int start, int count, TValue setvalue)
        {
            if (count <= 0)
            {
                this.data = setvalue;
                return;
            }
            uint stepvalue = 0;
            // Only trace[start] is bounds-checked here; start + count must stay within the array,
            // since up to four bytes are read through the pointer.
            fixed (byte* ptrace = &trace[start])
            {
                if (count >= 4)
                {
                    stepvalue = *(uint*)ptrace;
                }
                else
                {
                    // A short tail fills only the lowest-addressed bytes of stepvalue, and the
                    // rest stay zero.
                    for (int i = 0; i < count; i++)
                    {
                        ((byte*)&stepvalue)[i] = ptrace[i];
                    }
                }
            }
            // A tail shorter than four bytes is masked to its first count bytes in memory order:
            // on little-endian count 1 gives 0x000000FF and count 2 gives 0x0000FFFF, on big-endian
            // 0xFF000000 and 0xFFFF0000. The shift parses as (4 - count) << 3.
            if (count < 4)
            {
                stepvalue &= unchecked(BitConverter.IsLittleEndian ? (1u << (count << 3)) - 1 : ((1u << (count << 3)) - 1) << (4 - count << 3));
            }
            var child = this.children[stepvalue];
            if (child == null)
            {
                child = new TraceTree<TValue>();
                child.step = stepvalue;
                this.children[stepvalue] = child;
            }
            // A ten-byte sequence ends three levels down with count -2, which the first check
            // treats like zero.
            child._Set(trace, start + 4, count - 4, setvalue);
        }
        protected unsafe bool _Get(byte[] trace, int start, int count, out TValue getvalue)
        {
            if (count <= 0)
            {
                getvalue = this.data;
                return true;
            }
            uint stepvalue = 0;
            fixed (byte* ptrace = &trace[start])
            {
                if (count >= 4)
                {
                    stepvalue = *(uint*)ptrace;
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        ((byte*)&stepvalue)[i] = ptrace[i];
                    }
                }
            }
            if (count < 4)
            {
                stepvalue &= unchecked(BitConverter.IsLittleEndian ? (1u << (count << 3)) - 1 : ((1u << (count << 3)) - 1) << (4 - count << 3));
            }
            var child = this.children[stepvalue];
            if (child == null)
            {
                getvalue = default(TValue);
                return false;
            }
            return child._Get(trace, start + 4, count - 4, out getvalue);
        }



        static Futex futex = new Futex();
    }
}
