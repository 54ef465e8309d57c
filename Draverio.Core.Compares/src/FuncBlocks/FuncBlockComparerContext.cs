/*
 * Maps between the UTF-8 bytes that a byte comparer works on and the character, line and column
 * positions that ranges use. TextComparerContext holds one code string. InitializeBytesData
 * encodes that string and builds two ascending tables: the byte offset of each character, and the
 * character index where each line starts. GetIndexOfText binary-searches the first table to turn a
 * byte offset into a character index, and GetPosition binary-searches the second table to turn
 * that index into a line and column. FuncBlockComparerContext ties the string to a function block
 * and builds FuncBlockRange objects through GetRange.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Compares.FuncBlocks
{
    public abstract class TextComparerContext
    {

        #region Fields

        private string code;
        private byte[] data;
        /// <summary>
        /// Byte offset in Data of each character of Code, in ascending order; empty until
        /// InitializeBytesData runs.
        /// </summary>
        private int[] poss;
        /// <summary>
        /// Character index where each line starts. It begins with 0 and ends with the code length
        /// as a sentinel.
        /// </summary>
        private List<int> lineindics;

        #endregion

        #region Constructors

        /// <summary>
        /// The string is stored once here, and InitializeBytesData always re-encodes this stored
        /// string.
        /// </summary>
        public TextComparerContext(string _code)
        {
            this.code = _code;
            this.data = new byte[0];
            this.poss = new int[0];
            this.lineindics = new List<int>();
        }

        #endregion

        #region Compare

        public string Code { get { return this.code; } }

        public byte[] Data { get { return this.data; } }

        public int[] Poss { get { return this.poss; } }

        public IList<int> LineIndics { get { return this.lineindics; } }

        /// <summary>
        /// Example: for "ab\ncd", Poss becomes [0,1,2,3,4] and LineIndics becomes [0,3,5]. For
        /// "éa", Poss is [0,2] because é takes two UTF-8 bytes. Calling this again rebuilds every
        /// table from scratch.
        /// </summary>
        internal void InitializeBytesData()
        {
            int i_byte = 0;
            var chrs = this.code.ToArray();
            this.poss = new int[chrs.Length];
            this.data = Encoding.UTF8.GetBytes(chrs);
            this.lineindics.Clear();
            this.lineindics.Add(0);
            for (int i = 0; i < chrs.Length; i++)
            {
                this.poss[i] = i_byte;
                i_byte += Encoding.UTF8.GetByteCount(chrs, i, 1);
                if (chrs[i] == '\n')
                {
                    this.lineindics.Add(i + 1);
                }
            }
            // The end sentinel gives the last line an upper bound for GetPosition's search. If the
            // code ends with a newline, the length appears twice.
            this.lineindics.Add(chrs.Length);
        }

        /// <summary>
        /// Returns the index of the character whose bytes contain offset i, that is, the largest
        /// index with Poss[index] &lt;= i. It returns -1 when the table is empty or i is below the
        /// first offset, and offsets at or past the last character's start resolve to the last
        /// index. Example with Poss [0,2]: i = 1 gives 0, and i = 3 gives 1.
        /// </summary>
        internal int GetIndexOfText(int i)
        {
            if (this.poss.Length == 0) { return -1; }
            int prei = 0;
            int curi = this.poss.Length - 1;
            while (prei + 1 < curi)
            {
                int ci = (prei + curi) >> 1;
                if (this.poss[ci] == i) { return ci; }
                if (this.poss[ci] > i)
                {
                    curi = ci;
                }
                else
                {
                    prei = ci;
                }
            }
            // Reached only with a single-entry table, where prei and curi both stay 0.
            if (prei == curi)
            {
                if (i < this.poss[prei])
                {
                    if (prei <= 0) { return -1; }
                    prei -= 1;
                }
                else
                {
                    if (curi + 1 >= this.poss.Length) { return curi; }
                    curi += 1;
                }
            }
            // With two or more entries the loop leaves curi = prei + 1, so the answer is prei or
            // curi, or -1 when i lies below Poss[0].
            if (i < this.poss[prei]) { return prei - 1; }
            if (i < this.poss[curi]) { return prei; }
            return curi;
        }

        internal bool GetPosition(int i, out int textindex, out int line, out int column)
        {
            int ti = this.GetIndexOfText(i);
            int l0 = 0;
            int l1 = this.lineindics.Count() - 1;
            textindex = ti;
            while (l0 + 1 < l1)
            {
                int l = (l0 + l1) >> 1;
                if (this.lineindics[l] == ti)
                {
                    line = l;
                    column = 0;
                    return true;
                }
                if (this.lineindics[l] > ti)
                {
                    l1 = l;
                }
                else
                {
                    l0 = l;
                }
            }
            if (l0 == l1)
            {
                if (ti < this.lineindics[l0])
                {
                    if (l0 <= 0) { line = -1; column = 0; return false; }
                    l0 -= 1;
                }
                else
                {
                    if (l1 + 1 >= this.lineindics.Count) { line = -1; column = 0; return false; }
                    l1 += 1;
                }
            }
            // A character index of -1 from GetIndexOfText fails here, because every line table
            // starts with 0.
            if (ti < this.lineindics[l0]) { line = -1; column = 0; return false; }
            if (ti < this.lineindics[l1])
            {
                line = l0;
                column = ti - this.lineindics[l0];
                return true;
            }
            line = l1;
            column = ti - this.lineindics[l1];
            return true;
        }

        /// <summary>
        /// Builds a range of the requested type from a character start and count and a line start
        /// and count.
        /// </summary>
        internal abstract T GetRange<T>(int textstart, int textcount, int linestart, int linecount);

        #endregion

    }

    public class FuncBlockComparerContext :
        TextComparerContext
    {

        #region Fields

        private IFuncBlock fbk = null;

        #endregion

        #region Constructors

        /// <summary>
        /// The block's code is captured at this point, so later edits to the block do not change
        /// this context.
        /// </summary>
        public FuncBlockComparerContext(IFuncBlock _fbk) :
            base(_fbk?.Code)
        {
            this.fbk = _fbk;
        }

        #endregion

        #region Properties

        public IFuncBlock Fbk { get { return this.fbk; } }

        #endregion

        #region Melthods

        /// <summary>
        /// Only FuncBlockRange is supported, and the cast goes through object because T is not
        /// known to be FuncBlockRange at compile time.
        /// </summary>
        internal override T GetRange<T>(int textstart, int textcount, int linestart, int linecount)
        {
            if (typeof(T) == typeof(FuncBlockRange))
            {
                return (T)(object)new FuncBlockRange(this.fbk,
                    textstart, textcount, linestart, linecount);
            }
            // Any other type argument yields default(T), which is null for reference types.
            return default(T);
        }

        #endregion

    }

}
