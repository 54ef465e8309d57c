/*
 * Toolbar button look: default, disabled, or mouse over or mouse down on the whole button or on
 * its left or right part.
 */
namespace Draverio.Common.UI.ToolBars
{
    public enum Enum_MToolBarButtonStatus
    {
        Default,
        Disabled,
        MouseOver,
        MouseOverLeft,
        MouseOverRight,
        MouseDown,
        MouseDownLeft,
        MouseDownRight,
    }
}
