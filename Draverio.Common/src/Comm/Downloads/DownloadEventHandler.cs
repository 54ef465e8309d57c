/*
 * Delegate for download events; NextStage is the only event kind.
 */
namespace Draverio.Common.Comm.Downloads
{
    public delegate void DownloadEventHandler(object sender, DownloadEventArgs e);

    public enum Enum_DownloadEvent
    {
        NextStage,
    }
}
