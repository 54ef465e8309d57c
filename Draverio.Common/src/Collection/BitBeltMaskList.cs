/*
 * Stores a growable set of boolean flags keyed by non-negative integer id, packed 32 to a uint
 * word in a list, and answers whether any flag in an id range is set. The indexer maps an id to
 * word id>>5 and bit id&31. Reads past the stored words return false, while writes first grow the
 * list with zero words. Clear drops all words, so every id reads false again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public class BitBeltMaskList
    {
        /// <summary>
        /// Word k holds ids 32k to 32k+31, with bit n of the word standing for id 32k+n. Words are
        /// only appended; nothing but Clear removes them.
        /// </summary>
        List<uint> masks = new List<uint>();

        public void Clear()
        {
            masks.Clear();
        }

        public bool this[int id]
        {
            get
            {
                if (id < 0)
                {
                    return false;
                }

                // Example: id 70 gives word 2 (70>>5) and bit 6 (70&31).
                var bigid = id >> 5;
                var smallid = id & 31;
                if (bigid >= masks.Count())
                {
                    return false;
                }

                return (masks[bigid] >> smallid & 1) != 0;
            }

            set
            {
                if (id < 0)
                {
                    return;
                }

                var bigid = id >> 5;
                var smallid = id & 31;
                // Writing even false to a far id appends zero words up to it, so memory grows with
                // the largest id ever written.
                while (bigid >= masks.Count())
                {
                    masks.Add(0);
                }

                if (value)
                {
                    masks[bigid] |= 1u << smallid;
                }
                else
                {
                    masks[bigid] &= ~(1u << smallid);
                }
            }
        }

        public bool CheckRange(int start, int count)
        {
            // Clamps the inclusive range start..start+count-1 to the stored bits, so ids beyond
            // the last word count as unset. A count of zero or less gives il > jl and returns
            // false.
            var il = start;
            var jl = start + count - 1;
            il = Math.Max(il, 0);
            jl = Math.Min(jl, (masks.Count() << 5) - 1);
            if (il > jl)
            {
                return false;
            }

            var il1 = il >> 5;
            var il2 = il & 31;
            var jl1 = jl >> 5;
            var jl2 = jl & 31;
            if (il1 == jl1)
            {
                // Both ends are in one word: shift down to bit il2 and mask jl2-il2+1 bits. The
                // mask is built in long because a full 32-bit width would need 1 << 32. Example:
                // il2 4 and jl2 6 mask 0b111 over bits 4 to 6.
                return ((masks[il1] >> il2) & ((1L << (jl2 - il2 + 1)) - 1)) != 0;
            }
            else
            {
                // Otherwise test the tail of the first word, then the head of the last word, then
                // any whole words between them.
                if (masks[il1] >> il2 != 0)
                {
                    return true;
                }
                if ((masks[jl1] & ((1L << (jl2 + 1)) - 1)) != 0)
                {
                    return true;
                }
                for (int i = il1 + 1; i < jl1; i++)
                {
                    if (masks[i] != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
