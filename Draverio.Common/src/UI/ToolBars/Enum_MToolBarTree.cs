/*
 * Toolbar tree node kinds: the root, a single item, a group, or a context menu.
 */
namespace Draverio.Common.UI.ToolBars
{
    public enum Enum_MToolBarTree
    {
        Root,

        One,
        Group,
        ContextMenu,
    }
}
