/*
 * Holds the compile-wide state shared across a compilation: bit and word counts with their current
 * indices, an IST flag, a set of constant strings, fixed-size usage and value tables, and a list
 * of STL units. Clone returns a context with its own copies of the three tables, so flags set on
 * the copy leave the source untouched.
 */
using Draverio.Common.Compile;
using Draverio.Common.Programs.STLs;
using System.Collections.Generic;

namespace Draverio.Core.Compile
{
    public class CGlobalContext : ICGlobalContext
    {
        private int bitcount, wordcount;
        private int bitindex, wordindex;
        private bool hasist;
        private HashSet<string> conststrings = new HashSet<string>();

        public CGlobalContext()
        {
            this.bitcount = 0;
            this.bitindex = 0;
            this.wordcount = 0;
            this.wordindex = 0;
            this.hasist = false;
            // Table sizes are fixed here and the arrays have no setters: CtdUsed and CtdValue take
            // indices 0 to 255, StlUsed 0 to 999, and any index outside that throws
            // IndexOutOfRangeException.
            this.ctdused = new bool[256];
            this.ctdvalue = new int[256];
            this.stlused = new bool[1000];
            this.stlkeepfalseunits = new List<IStlUnit>();
        }

        public int BitCount { get { return this.bitcount; } set { this.bitcount = value; } }
        public int WordCount { get { return this.wordcount; } set { this.wordcount = value; } }
        public int BitIndex { get { return this.bitindex; } set { this.bitindex = value; } }
        public int WordIndex { get { return this.wordindex; } set { this.wordindex = value; } }
        public bool HasIST { get { return this.hasist; } set { this.hasist = value; } }
        public HashSet<string> ConstStrings { get { return this.conststrings; } }

        private bool[] ctdused;
        public bool[] CtdUsed { get { return this.ctdused; } }

        private int[] ctdvalue;
        public int[] CtdValue { get { return this.ctdvalue; } }

        private bool[] stlused;
        public bool[] StlUsed { get { return this.stlused; } }

        private List<IStlUnit> stlkeepfalseunits;
        public List<IStlUnit> Stlkeepfalseunits { get { return this.stlkeepfalseunits; } set { this.stlkeepfalseunits = value; } }

        public ICGlobalContext Clone()
        {
            var ctx = new CGlobalContext();
            ctx.HasIST = this.HasIST;
            ctx.BitCount = this.BitCount;
            ctx.BitIndex = this.BitIndex;
            ctx.WordCount = this.WordCount;
            ctx.WordIndex = this.WordIndex;
            // Only the reference is copied, so units added to this list through either context
            // appear in both.
            ctx.stlkeepfalseunits = this.stlkeepfalseunits;

            // Array.Copy fills the clone's own arrays, which its constructor already sized to the
            // same lengths, so the copy cannot run past their end.
            System.Array.Copy(this.ctdused, ctx.ctdused, this.ctdused.Length);
            System.Array.Copy(this.ctdvalue, ctx.ctdvalue, this.ctdvalue.Length);
            System.Array.Copy(this.stlused, ctx.stlused, this.stlused.Length);
            return ctx;
        }
    }

}
