/*
 * Device values with fixed numbers: None is 0, Mouse is 1, Keyboard is 2.
 */
namespace Draverio.Dialogs.Projects.Ladders
{
    public enum Enum_LadValSpPopup_Device
    {
        None = 0,
        Mouse = 1,
        Keyboard = 2
    }
}
