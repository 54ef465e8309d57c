/*
 * Bit flags for what a download includes; All (0x1F) is the OR of the five single bits.
 */
namespace Draverio.Common.Comm.Downloads
{
    public enum Enum_DownloadSelect
    {
        None = 0x00,
        Program = 0x01,
        Comment = 0x02,
        Initialize = 0x04,
        Config = 0x08,
        OnlineDownload = 0x10,
        All = 0x1F,
    }
}
