/*
 * Supplies a virtual stack with an XCount by YCount grid of items, size information, views for
 * cells, and a Changed event for updates.
 */
namespace Draverio.Common.UI.VirStacks
{
    public interface IMVirStackItemProvider
    {
        event UI.VirStacks.MVirStackEventHandler Changed;

        int XCount { get; }
        int YCount { get; }

        /// <summary>
        /// Uniform flags for each axis sit beside a single ItemWidth and ItemHeight.
        /// </summary>
        bool IsItemWidthUniform { get; }
        bool IsItemHeightUniform { get; }

        double ItemWidth { get; }
        double ItemHeight { get; }

        object GetItem(int x, int y);

        /// <summary>
        /// CreateView makes a view element, NotifyView pairs it with cell (x, y), and DisposeView
        /// releases it.
        /// </summary>
        System.Windows.UIElement CreateView();
        void NotifyView(System.Windows.UIElement ue, int x, int y);
        void DisposeView(System.Windows.UIElement ue);
    }
}
