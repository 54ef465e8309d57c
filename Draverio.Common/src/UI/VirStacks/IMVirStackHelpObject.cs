/*
 * A counted list of UI elements indexed by id.
 */
namespace Draverio.Common.UI.VirStacks
{
    public interface IMVirStackHelpObject
    {
        int Count { get; }
        System.Windows.UIElement this[int id] { get; }
    }
}
