/*
 * Abstract base for a transport link: subclasses supply the three connection flags and the Open,
 * Close, Flush, Read and Write operations, each of which reports its outcome as an ICommError.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm
{
    public abstract class CommCore : ICommCore
    {
        public abstract bool IsConnected
        {
            get;
        }
        public abstract bool IsConnected2MC
        {
            get;
        }
        public abstract bool IsConnected2HMI
        {
            get;
        }
        public abstract ICommError Open();
        public abstract ICommError Close();
        public abstract ICommError Flush();
        /// <summary>
        /// Read and Write take a buffer slice (start, count) and return the number of bytes
        /// actually moved in nread or nwrite, which can be smaller than count.
        /// </summary>
        public abstract ICommError Read(byte[] data, int start, int count, out int nread);
        public abstract ICommError Write(byte[] data, int start, int count, out int nwrite);
    }
}
