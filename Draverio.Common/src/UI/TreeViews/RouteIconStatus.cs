/*
 * Route icon flags: directions in the low bits and expand state at 0x10 and 0x20, so Down|Expand
 * gives 0x12.
 */
namespace Draverio.Common.UI.TreeViews
{
    public enum RouteIconStatus
    {
        None = 0,
        Up = 1,
        Down = 2,
        Right = 4,

        Expand = 0x10,
        Collapsed = 0x20,
    }
}
