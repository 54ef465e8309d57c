/*
 * Supplies a virtual stack with a single column of line-comment views, one slot per row of the
 * wrapped GXW3LadScanner. Each slot is eight ladder units wide, and slot heights are reported as
 * non-uniform. For each slot it fetches the ladder item at the same position. Only a row of type
 * GXW3LadLineCommentRow passes its net on to the comment item; any other row, or a missing item,
 * yields an item with a null net.
 */
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.UI.VirStacks;
using System.Windows;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadLineCommentScanner : IMVirStackItemProvider
    {
        private GXW3LadScanner scanner;

        public GXW3LadLineCommentScanner(GXW3LadScanner _scanner)
        {
            this.scanner = _scanner;
        }

        public bool IsItemHeightUniform => false;
        public bool IsItemWidthUniform => true;
        public double ItemWidth => GXW3LadItemView.UnitWidth * 8;
        public double ItemHeight => 1;
        public int XCount => 1;
        public int YCount => scanner.YCount;

        public UIElement CreateView() { return new GXW3LadLineComment(); }
        public void DisposeView(UIElement ue) { }
        public object GetItem(int x, int y) 
        {
            var item = this.scanner.GetItem(x, y) as GXW3LadItem;
            var net = null as Common.Programs.Ladders.ILadNet;
            if (item?.Row is GXW3LadLineCommentRow) net = (item.Row as GXW3LadLineCommentRow).Net;

            return new GXW3LadLineCommentItem(net); 
        }
        public void NotifyView(UIElement ue, int x, int y) { }

        public event MVirStackEventHandler Changed;
        /// <summary>
        /// Raises Changed as a Reset event with index 0; with no subscribers this does nothing.
        /// </summary>
        public void IvChanged() { this.Changed?.Invoke(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, 0)); }



    }
}
