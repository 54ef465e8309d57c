/*
 * Button visual states: default, disabled, and hover or press, each plain or on the left or right
 * half.
 */
namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    public enum Enum_MToolBarButtonStatus
    {
        Default = 0,
        Disabled,
        MouseOver,
        MouseOverLeft,
        MouseOverRight,
        MouseDown,
        MouseDownLeft,
        MouseDownRight
    }
}
