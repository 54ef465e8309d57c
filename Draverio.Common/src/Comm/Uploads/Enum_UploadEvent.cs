/*
 * Upload event delegate and its event kinds; NextStage is the only one.
 */
namespace Draverio.Common.Comm.Uploads
{
    public delegate void UploadEventHandler(object sender, UploadEventArgs e);

    public enum Enum_UploadEvent
    {
        NextStage,
    }
}
