/*
 * The low-level device link: open, close, flush, and raw byte reads and writes that return errors
 * and report byte counts through out parameters.
 */
namespace Draverio.Common.Comm
{
    public interface ICommCore
    {
        bool IsConnected { get; }
        bool IsConnected2MC { get; }
        bool IsConnected2HMI { get; }

        ICommError Open();
        ICommError Close();
        ICommError Flush();

        ICommError Read(byte[] data, int start, int count, out int nread);
        ICommError Write(byte[] data, int start, int count, out int nwrite);
    }
}
