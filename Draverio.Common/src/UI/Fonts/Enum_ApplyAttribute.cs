/*
 * Font attribute flags to apply; All is 0x7f, which sets each of the seven bits from 0x01 to 0x40.
 */
namespace Draverio.Common.UI.Fonts
{
    public enum Enum_ApplyAttribute
    {
        None = 0x00,
        Family = 0x01,
        Style = 0x02,
        Stretch = 0x04,
        Weight = 0x08,
        Size = 0x10,
        Foreground = 0x20,
        Background = 0x40,
        All = 0x7f,
    }
}
