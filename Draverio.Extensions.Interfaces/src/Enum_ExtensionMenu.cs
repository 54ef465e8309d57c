/*
 * Enumerates the five menu element kinds that IExtensionMenu refers to.
 */
namespace Draverio.Extensions.Interfaces
{
    public enum Enum_ExtensionMenu
    {
        Tab,

        Group,

        Vertical,

        Button,

        ContextMenu
    }
}
