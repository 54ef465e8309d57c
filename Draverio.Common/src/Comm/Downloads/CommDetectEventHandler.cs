/*
 * Delegate signature for handlers of the Detected event of a download system.
 */
namespace Draverio.Common.Comm.Downloads
{
    public delegate void CommDetectEventHandler(object sender, CommDetectEventArgs e);
}
