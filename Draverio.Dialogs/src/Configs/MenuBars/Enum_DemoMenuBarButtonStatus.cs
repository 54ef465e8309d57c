/*
 * Button states: default, disabled, hover or press (plain, top or bottom), and MainFocus.
 */
namespace Draverio.Dialogs.Configs.MenuBars
{
    public enum Enum_DemoMenuBarButtonStatus
    {
        Default = 0,
        Disabled,
        MouseOver,
        MouseOverTop,
        MouseOverBottom,
        MouseDown,
        MouseDownTop,
        MouseDownBottom,
        MainFocus
    }
}
