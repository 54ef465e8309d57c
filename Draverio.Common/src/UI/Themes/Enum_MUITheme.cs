/*
 * Selectable UI themes: three named ones plus User.
 */
namespace Draverio.Common.UI.Themes
{
    public enum Enum_MUITheme
    {
        Light,
        Blue,
        Dark,
        User,
    }
}
