/*
 * Upload part flags; All is 0xFF, which also sets bits beyond the four named ones.
 */
namespace Draverio.Common.Comm.Uploads
{
    public enum Enum_UploadSelect
    {
        None = 0x00,
        Program = 0x01,
        Comment = 0x02,
        Initialize = 0x04,
        Setting = 0x08,
        All = 0xFF,
    }
}
