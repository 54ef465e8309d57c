/*
 * Navigation preference: None, vertical alignment only, or horizontal alignment only.
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_MVirStackNavigatePreferred
    {
        None,
        VerticalAlignmentOnly,
        HorizontalAlignmentOnly,
    }
}
