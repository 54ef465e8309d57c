/*
 * Base for a package that runs over the ICommSystem held in Com. Subclasses implement Write and
 * Read and may change the protected flags and last read size, which outside code can only read
 * through properties. A new package needs both a write and a read, since both flags start true.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm
{
    public abstract class CommPackage : ICommPackage
    {
        protected ICommSystem com;
        protected bool isneedtowrite = true;
        protected bool isneedtoread = true;
        /// <summary>
        /// Stays 0 until a subclass assigns it, so LastAvailableReadSize reports 0 for a package
        /// that has not set it.
        /// </summary>
        protected int lastavaliablereadsize;

        public ICommSystem Com
        {
            get
            {
                return this.com;
            }
            set
            {
                this.com = value;
            }
        }
        public bool IsNeedToWrite
        {
            get
            {
                return this.isneedtowrite;
            }
        }
        public bool IsNeedToRead
        {
            get
            {
                return this.isneedtoread;
            }
        }
        public int LastAvailableReadSize
        {
            get
            {
                return this.lastavaliablereadsize;
            }
        }

        public abstract ICommError Write(byte[] data, int start, int count, out int nwrite);

        /// <summary>
        /// Unlike Write, Read returns no out count; LastAvailableReadSize is the only read size
        /// this base exposes.
        /// </summary>
        public abstract ICommError Read(byte[] data, int start, int count);
    }
}
