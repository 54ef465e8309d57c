/*
 * Tab strip navigation buttons that scroll or page to the left or right.
 */
namespace Draverio.Common.UI.Tabs
{
    public enum Enum_MTabButton
    {
        ScrollLeft,
        ScrollRight,
        PageLeft,
        PageRight,
    }
}
