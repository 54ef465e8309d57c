/*
 * Visual states a font can be chosen for, covering the mouse, selection, error and other display
 * states.
 */
namespace Draverio.Common.UI.Fonts
{
    public enum Enum_FontStatus
    {
        Default,
        Disable,
        Active,
        MouseOver,
        MouseDown,
        Selected,
        Error,
        Warning,
        Used,
        BoolOn,
        Normal,
        Shine,
    }
}
