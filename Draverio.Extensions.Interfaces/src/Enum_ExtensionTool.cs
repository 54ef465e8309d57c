/*
 * Enumerates the two tool element kinds, Group and Button, that IExtensionTool refers to.
 */
namespace Draverio.Extensions.Interfaces
{
    public enum Enum_ExtensionTool
    {
        Group,

        Button
    }
}
