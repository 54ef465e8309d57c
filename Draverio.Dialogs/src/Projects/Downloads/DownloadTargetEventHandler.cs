/*
 * Delegate type for handlers that take a sender and DownloadTargetEventArgs.
 */
using Draverio.Dialogs.Projects.Downloads;

namespace Draverio.Dialogs.Projects.Downloads
{
    public delegate void DownloadTargetEventHandler(object sender, DownloadTargetEventArgs e);
}
