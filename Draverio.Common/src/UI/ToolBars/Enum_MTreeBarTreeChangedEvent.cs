/*
 * Toolbar tree change kinds; Add is an alias of Insert (0).
 */
namespace Draverio.Common.UI.ToolBars
{
    public enum Enum_MTreeBarTreeChangedEvent
    {
        Insert,
        Remove,
        Reset,

        Add = Insert,
    }
}
