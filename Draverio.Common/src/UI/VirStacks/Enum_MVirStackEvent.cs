/*
 * Change kinds for a virtual stack: Add, Remove and Reset.
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_MVirStackEvent
    {
        Add,
        Remove,
        Reset,
    }
}
