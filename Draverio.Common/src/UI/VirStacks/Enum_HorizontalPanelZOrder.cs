/*
 * Which side covers in a horizontal panel; None is an alias of Default (0).
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_HorizontalPanelZOrder
    {
        Default = 0,
        LeftCover = 1,
        RightCover = 2,

        None = Default,
    }
}
