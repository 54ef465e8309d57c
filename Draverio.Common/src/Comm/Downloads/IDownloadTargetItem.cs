/*
 * Hooks that are called with the runner at the start and the end of a download target.
 */
namespace Draverio.Common.Comm.Downloads
{
    public interface IDownloadTargetItem
    {
        void Start(IDownloadRunner runner);
        void End(IDownloadRunner runner);
    }
}
