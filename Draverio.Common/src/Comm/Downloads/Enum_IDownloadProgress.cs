/*
 * State of a download's progress: idle, running, failed or finished.
 */
namespace Draverio.Common.Comm.Downloads
{
    public enum Enum_IDownloadProgress
    {
        None,
        Running,
        Error,
        Finished,
    }
}
