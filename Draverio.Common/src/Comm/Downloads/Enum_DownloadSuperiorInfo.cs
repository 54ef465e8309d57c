/*
 * Result of a download, or a pending question about it, including three password kinds.
 */
namespace Draverio.Common.Comm.Downloads
{
    public enum Enum_DownloadSuperiorInfo
    {
        None,
        Success,
        Failed,
        DeviceDetermined,
        DownloadPassword,
        UploadPassword,
        MonitorPassword,
    }
}
