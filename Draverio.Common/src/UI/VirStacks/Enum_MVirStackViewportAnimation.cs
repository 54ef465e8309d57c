/*
 * Viewport animation choice, with None as its only member.
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_MVirStackViewportAnimation
    {
        None,
    }
}
