/*
 * A request and reply unit bound to a comm system. Flags tell whether it needs writing or reading,
 * and reads report the last available size.
 */
namespace Draverio.Common.Comm
{
    public interface ICommPackage
    {
        ICommSystem Com { get; set; }

        bool IsNeedToWrite { get; }
        bool IsNeedToRead { get; }
        int LastAvailableReadSize { get; }
        ICommError Write(byte[] data, int start, int count, out int nwrite);
        ICommError Read(byte[] data, int start, int count);
    }
}
