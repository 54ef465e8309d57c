/*
 * Virtual-stack provider for the horizontal ruler: one row of uniform height set at construction,
 * with an XCount that callers may change. Slot x yields a GXW3LadRulerItemH numbered x - 2, so
 * slots 0 and 1 get negative IDs that the ruler hides, and slot 2 gets 0.
 */
using Draverio.Common;
using Draverio.Common.UI.VirStacks;
using System;
using System.Linq;
using System.Windows;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadRulerScannerH : IMVirStackItemProvider
    {
        private double itemheight;

        private int xcount;

        public GXW3LadRulerScannerH(double _itemheight, int _xcount)
        {
            this.itemheight = _itemheight;
            this.xcount = _xcount;
        }


        public bool IsItemHeightUniform => true;
        public bool IsItemWidthUniform => false;
        public double ItemHeight => this.itemheight;
        /// <summary>
        /// Widths are non-uniform; this reports the smallest of the unit, pointer and step widths.
        /// </summary>
        public double ItemWidth => Math.Min(GXW3LadItemView.UnitWidth, Math.Min(GXW3LadItemView.PointerWidth, GXW3LadItemView.StepWidth));
        public int XCount { get { return xcount; } set { this.xcount = value; } }
        public int YCount => 1;

        public UIElement CreateView() { return new GXW3LadRuler(); }
        public void DisposeView(UIElement ue) { }
        public object GetItem(int x, int y)
        {
            return new GXW3LadRulerItemH(x - 2);
        }
        public void NotifyView(UIElement ue, int x, int y) { }

        public event MVirStackEventHandler Changed;
        /// <summary>
        /// The XCount setter raises nothing, so a reset has to come through this method.
        /// </summary>
        public void IvChanged() { this.Changed?.Invoke(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, 0)); }
    }
}
