/*
 * Which side covers in a vertical panel; None is an alias of Default (0).
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_VerticalPanelZOrder
    {
        Default = 0,
        UpCover = 1,
        DownCover = 2,

        None = Default,
    }
}
