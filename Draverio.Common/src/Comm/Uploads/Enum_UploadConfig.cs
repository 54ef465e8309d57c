/*
 * Upload option flags; BackWork uses the same bit, 0x1, as in Enum_DownloadConfig.
 */
namespace Draverio.Common.Comm.Uploads
{
    public enum Enum_UploadConfig
    {
        None = 0,
        BackWork = 0x00000001,
    }
}
