/*
 * Keep the original order, or sort by name ascending or descending.
 */
namespace Draverio.Dialogs.Creators
{
    public enum Enum_SortMode
    {
        Original,
        NameIncrease,
        NameDecrease
    }
}
