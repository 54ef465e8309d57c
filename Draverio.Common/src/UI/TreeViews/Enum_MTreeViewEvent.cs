/*
 * Tree view selection events, including one that clears the whole selection at once.
 */
namespace Draverio.Common.UI.TreeViews
{
    public enum Enum_MTreeViewEvent
    {
        Selected,
        Unselected,
        UnselectedAll,
    }
}
