/*
 * Where the pointer entered: None (0, default), either scroll bar, or Inside.
 */
namespace Draverio.Common.UI
{
    public enum Enum_MQuickTendencyBoxMouseEnterZone
    {
        None,

        HorizontalScrollBar,

        VerticalScrollBar,

        Inside
    }
}
