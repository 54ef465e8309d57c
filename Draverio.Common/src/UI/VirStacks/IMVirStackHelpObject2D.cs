/*
 * A Width by Height grid of UI elements indexed by x and y.
 */
namespace Draverio.Common.UI.VirStacks
{
    public interface IMVirStackHelpObject2D
    {
        int Width { get; }
        int Height { get; }

        System.Windows.UIElement this[int x, int y] { get; }
    }
}
