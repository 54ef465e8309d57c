/*
 * Settable download progress: state, message text, numeric value, and whether it is active or
 * scrolling.
 */
namespace Draverio.Common.Comm.Downloads
{
    public interface IDownloadProgress
    {
        Enum_IDownloadProgress E { get; set; }
        string Message { get; set; }
        double Value { get; set; }
        bool IsActive { get; set; }
        bool IsScrolling { get; set; }
    }
}
