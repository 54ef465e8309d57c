/*
 * Feeds a virtual stack with the entries of one route as a single column with one row per entry.
 * Each row is shown by a CADRouteItemView that reads its entry from DataContext.
 */
using Draverio.Common.CAD.Routes;
using Draverio.Common.UI.VirStacks;
using System.Windows;

namespace Draverio.View.CAD.Routes
{
    public class CADRouteItemViewProvider : IMVirStackItemProvider
    {
        ICADRoute core;

        public CADRouteItemViewProvider(ICADRoute _core)
        {
            core = _core;
        }
        public ICADRoute Core => core;


        public int XCount => 1;
        /// <summary>
        /// Row y maps straight to core[y], so the row count is the route's Count.
        /// </summary>
        public int YCount => core.Count;


        public bool IsItemWidthUniform => true;
        public bool IsItemHeightUniform => false;


        public double ItemWidth => 300;
        /// <summary>
        /// With the default font size of 13 this gives 15, although rows are flagged as non-uniform
        /// in height.
        /// </summary>
        public double ItemHeight => CADRouteItemView.Header_FontSize + 2;

        public object GetItem(int x, int y)
        {
            return core[y];
        }
        public UIElement CreateView()
        {
            return new CADRouteItemView()
            {
                Padding = new Thickness(4, 2, 4, 2),
            };
        }
        public void DisposeView(UIElement ue)
        {
        }
        public void NotifyView(UIElement ue, int x, int y)
        {
        }



        public event MVirStackEventHandler Changed;
        /// <summary>
        /// Raises Changed with empty event arguments for the stack's listeners.
        /// </summary>
        public void IvChanged()
        {
            Changed?.Invoke(this, new MVirStackEventArgs());
        }
    }
}
