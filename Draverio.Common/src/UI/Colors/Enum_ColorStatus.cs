/*
 * Colors by UI state, numbered from Default = 0; Gradient0 is 15 and Gradient0 through Gradient7
 * are consecutive, so Gradient0 + 3 is Gradient3 (18).
 */
namespace Draverio.Common.UI.Colors
{
    public enum Enum_ColorStatus
    {
        Default = 0,

        Disable,

        Active,

        Background,

        Foreground,

        MouseOver,

        MouseDown,

        Selected,

        Error,

        Warning,

        Drag,

        Drop,

        Border,

        Used,

        BoolOn,

        Gradient0,

        Gradient1,

        Gradient2,

        Gradient3,

        Gradient4,

        Gradient5,

        Gradient6,

        Gradient7,
    }
}
