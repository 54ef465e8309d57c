/*
 * Holds counts and current base offsets for the global bit and word arrays. CsCCodeBuilder adds a
 * delta to BitIndex or WordIndex to form _global[...] and _global16[...] references. The
 * properties are plain fields with no range checks.
 */
using Draverio.Common.Compile.CodeSys;

namespace Draverio.Core.CodeSys.Compile
{
    public class CsCGlobalContext : ICsCGlobalContext
    {
        private int bitcount;

        public int BitCount
        {
            get { return bitcount;  }
            set { bitcount = value; }
        }

        private int wordcount;

        public int WordCount
        {
            get { return wordcount;  }
            set { wordcount = value; }
        }

        private int bitindex;

        public int BitIndex
        {
            get { return bitindex; }
            set { bitindex = value; }
        }


        private int wordindex;

        public int WordIndex
        {
            get { return wordindex;  }
            set { wordindex = value; }
        }
    }
}
