/*
 * Bit flags where UpDown equals Up combined with Down, 0x01 | 0x02.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_S7VerticalLineStatus
    {
        None = 0x00,
        Up = 0x01,
        Down = 0x02,
        UpDown = 0x03,
    }
}
