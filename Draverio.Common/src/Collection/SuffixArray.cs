/*
 * Joins data0 and data1 with one extra byte into com and sorts all of its suffixes into one order.
 * The constructor ranks positions by their first byte and then doubles the compared length each
 * round, re-sorting by pairs of ranks with two bucket passes. For each place in the final order it
 * records how many leading bytes that suffix shares with the next one, without crossing the
 * joining byte. The indexer, GetPrevious and GetNext convert between places in that order and
 * positions in data0 or data1.
 */
using Draverio.Common.Threads;
using System;
using System.Linq;



namespace Draverio.Common.Collection
{
    /// <summary>
    /// 创建的后缀树数组，以便快速地查找最大相同前缀值。
    /// 将 data0, 0b11_111111b , data1 三个部分组成为一个 byte[] 进行处理，故而没有使用
    ///   参数名作为自身对象名的属性而造成阅读混乱，一切准备完毕后可以将参数名置空以便清理。
    /// </summary>
    public class SuffixArray : IDisposable, IQList<SuffixArrayItem>
    {
        public SuffixArray(byte[] _data0, byte[] _data1)
        {
            this.data0 = _data0;
            this.data1 = _data1;
            com = data0.Concat(new byte[] { 0b11_111111 }).Concat(data1).ToArray();
            sequ = new int[com.Length];
            levels = new int[com.Length];
            levelafter = new int[com.Length];
            levelhead = new int[com.Length];
            levelnext = new int[com.Length];
            maxsame = new int[com.Length];

            // com always holds at least the joining byte, so sequ[0] below exists even when both
            // inputs are empty.
            manlen = 1;
            int c = com.Length;

            for (int i = 0; i < c; i++)
            {
                sequ[i] = i;
            }
            Array.Sort(sequ, (s0, s1) => com[s0].CompareTo(com[s1]));
            levels[sequ[0]] = 0;
            for (int i = 1; i < c; i++)
            {
                // Ranks are dense: equal bytes share a rank, so bytes 4, 4 and 9 get ranks 0, 0
                // and 1.
                levels[sequ[i]] = levels[sequ[i - 1]] + (com[sequ[i]] == com[sequ[i - 1]] ? 0 : 1);
            }

            // Each round sorts positions by the rank at i and the rank at i + manlen. Positions
            // within manlen of the end have no second rank; the first pass puts them after all
            // others, and the stable second pass keeps them last within their first-rank group.
            while (manlen < com.Length)
            {
                int iAfter = c;
                for (int i2 = c - 1; i2 >= 0; i2--)
                {
                    levelhead[i2] = -1;//O(n)
                }
                for (int i4 = c - manlen - 1; i4 >= 0; i4 -= 1)
                {
                    levelnext[i4] = levelhead[levels[i4 + manlen]];
                    levelhead[levels[i4 + manlen]] = i4;//O(n)
                }
                for (int i4 = c - manlen; i4 < c; i4++)
                {
                    sequ[--iAfter] = i4;
                }
                for (int i2 = c - 1; i2 >= 0; i2--)
                {
                    int actual = levelhead[i2];
                    while (actual >= 0)
                    {
                        sequ[--iAfter] = actual;
                        actual = levelnext[actual];
                    }//O(n)
                }
                iAfter = 0;
                for (int i2 = c - 1; i2 >= 0; i2--)
                {
                    levelhead[i2] = -1;//O(n)
                }
                for (int i4 = c - 1; i4 >= 0; i4 -= 1)
                {
                    levelnext[sequ[i4]] = levelhead[levels[sequ[i4]]];
                    levelhead[levels[sequ[i4]]] = sequ[i4];//O(n)
                }
                for (int i4 = 0; i4 < c; i4++)
                {
                    int actual = levelhead[i4];
                    while (actual >= 0)
                    {
                        //就这样我们按照level[i]的排序分l，再按照level[i+len/2]的排序，由末尾到起始得到了level[i+len]的最终排布……
                        sequ[iAfter++] = actual;
                        actual = levelnext[actual];
                    }//O(n)
                }
                levelafter[sequ[0]] = 0;
                // Only positions whose two ranks both match the previous position's keep its new
                // rank; a missing second rank always starts a new one.
                for (int i4 = 1; i4 < c; i4++)
                {
                    if (levels[sequ[i4]] != levels[sequ[i4 - 1]]) levelafter[sequ[i4]] = levelafter[sequ[i4 - 1]] + 1;
                    else if (sequ[i4] + manlen >= c || sequ[i4 - 1] + manlen >= c ||
                        levels[sequ[i4] + manlen] != levels[sequ[i4 - 1] + manlen]) levelafter[sequ[i4]] = levelafter[sequ[i4 - 1]] + 1;
                    else levelafter[sequ[i4]] = levelafter[sequ[i4 - 1]];
                }

                Array.Copy(levelafter, levels, c);//O(n)
                manlen *= 2;//O(N^2LogN)
            }

            // Visits positions in text order and starts each match at one less than the previous
            // length rather than at zero; maxsame at a rank holds the match with the next rank.
            int actual2 = 0;
            for (int i2 = 0; i2 < c; i2++)
            {
                int i3 = levels[i2];
                if (i3 + 1 < c)
                {
                    int i4 = sequ[i3 + 1];
                    int max = Math.Max(0, actual2 - 1);
                    // The start is capped so a match stays inside data0: with data0 of length 5
                    // and i2 of 3 the cap is 2, and the joining byte itself gets 0.
                    if (i2 <= data0.Length) max = Math.Min(max, data0.Length - i2);
                    if (i4 <= data0.Length) max = Math.Min(max, data0.Length - i4);
                    for (; i2 + max < c && i4 + max < c && i2 + max != data0.Length && i4 + max != data0.Length && com[i2 + max] == com[i4 + max]; max++) ;
                    maxsame[i3] = actual2 = max;
                }//O(n)
            }
        }
        public void Dispose()
        {
            data0 = null;
            data1 = null;
            com = null;
            sequ = null;
            levels = null;
            levelhead = null;
            levelnext = null;
            maxsame = null;
        }





        int manlen;
        byte[] data0 = null;
        byte[] data1 = null;
        byte[] com = null;
        int[] sequ = null;
        int[] levels = null;
        int[] levelafter = null;
        int[] levelhead = null;
        int[] levelnext = null;
        int[] maxsame = null;
        public int Count { get { return this.com.Length; } }
        /// <summary>
        /// Positions from data0.Length on are reported as data1, shifted past the joining byte.
        /// With data0 of length 5, position 8 is data1 index 2, and the joining byte at 5 reports
        /// Index -1. An out-of-range id also gives Index -1.
        /// </summary>
        public SuffixArrayItem this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                {
                    return new SuffixArrayItem
                    {
                        IsData1 = false,
                        Index = -1,
                        MaxSame = 0
                    };
                }
                var result = new SuffixArrayItem
                {
                    IsData1 = this.sequ[id] >= data0.Length,
                    Index = this.sequ[id] >= data0.Length ? (this.sequ[id] - data0.Length - 1) : this.sequ[id],
                    MaxSame = this.maxsame[id]
                };
                return result;
            }
        }
        /// <summary>
        /// Converts the item back to a position in com, reads its rank from levels and returns the
        /// item one place earlier. Before the first place the result has Index -1, and GetNext
        /// works the same way one place later.
        /// </summary>
        public SuffixArrayItem GetPrevious(SuffixArrayItem item)
        {
            if (item.Index < 0 || (item.IsData1 && item.Index >= data1.Length) || (!item.IsData1 && item.Index >= data0.Length))
            {
                return new SuffixArrayItem
                {
                    IsData1 = false,
                    Index = -1,
                    MaxSame = 0
                };
            }
            int levelindex = item.Index;
            if (item.IsData1)
            {
                levelindex += data0.Length + 1;
            }
            var levif = levels[levelindex] - 1;
            return this[levif];
        }
        public SuffixArrayItem GetNext(SuffixArrayItem item)
        {
            if (item.Index < 0 || (item.IsData1 && item.Index >= data1.Length) || (!item.IsData1 && item.Index >= data0.Length))
            {
                return new SuffixArrayItem
                {
                    IsData1 = false,
                    Index = -1,
                    MaxSame = 0
                };
            }
            int levelindex = item.Index;
            if (item.IsData1)
            {
                levelindex += data0.Length + 1;
            }
            var levif = levels[levelindex] + 1;
            return this[levif];
        }
    }
    /// <summary>
    /// Index -1 means no item; MaxSame is the shared prefix length with the next item in the order.
    /// </summary>
    public struct SuffixArrayItem
    {
        public bool IsData1 { get; set; }
        public int Index { get; set; }
        public int MaxSame { get; set; }
    }
}
