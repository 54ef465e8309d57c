/*
 * Holds a fixed ring of 32 recycled column header views for the horizontal ruler and lays them out
 * side by side. As in the vertical panel, si is the list index of the view showing column sx. Move
 * rotates si and rebinds only the views that cross an edge, and Reset rebinds all of them. Each
 * view is bound to an MDataGridColumn through GetColumn, which skips the grid's left row column
 * when there is one.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridRulerPanelX0 : Panel
    {
        private MDataGridRulerX0 parent;
        private List<FrameworkElement> items;
        private bool isinitialized;
        /// <summary>
        /// si is the list index of the leftmost view and sx is the ruler column it shows.
        /// </summary>
        private int si, sx;

        public MDataGridRulerPanelX0(MDataGridRulerX0 _parent)
        {
            parent = _parent;
            items = new List<FrameworkElement>();
            Initialize();
        }

        public int SI => si;
        public int SX => sx;
        public UIElement this[int id] => items[(si + id) % items.Count()];

        /// <summary>
        /// Walks the ring once starting at si, summing the views' widths and keeping the tallest
        /// height. The do-while reads items[si] before checking anything, and the list holds 32
        /// views after construction.
        /// </summary>
        protected override Size MeasureOverride(Size sz)
        {
            int i = si;
            double w = 0, h = 0;
            do
            {
                var element = items[i];
                element.Measure(sz);
                w += element.DesiredSize.Width;
                h = Math.Max(h, element.DesiredSize.Height);
                i = i + 1 >= items.Count() ? 0 : i + 1;
            }
            while (i != si);
            return new Size(w, h);
        }

        /// <summary>
        /// Places the views left to right in ring order from si, each at its measured size, so the
        /// view at si sits at x = 0.
        /// </summary>
        protected override Size ArrangeOverride(Size sz)
        {
            int i = si;
            double w = 0, h = 0;
            do
            {
                var element = items[i];
                Rect r = new Rect(
                    w,
                    0,
                    element.DesiredSize.Width, element.DesiredSize.Height);
                element.Arrange(r);
                w += element.DesiredSize.Width;
                h = Math.Max(h, element.DesiredSize.Height);
                i = i + 1 >= items.Count() ? 0 : i + 1;
            }
            while (i != si);
            return base.ArrangeOverride(sz);
        }

        /// <summary>
        /// Converts a ruler index to a column. With a left row column present, ruler index 0 maps
        /// to Columns[1]. Negative or past-the-end indexes give null.
        /// </summary>
        internal MDataGridColumn GetColumn(MDataGrid root, int x)
        {
            if (x < 0) return null;
            if (root.HasLeftRow()) ++x;
            if (x < 0 || x >= root.Columns.Count) return null;
            return root.Columns[x];
        }

        /// <summary>
        /// Creates the 32 views once, from the template when it yields a FrameworkElement and
        /// otherwise as MDataGridViewX0. Every call ends in Reset.
        /// </summary>
        internal void Initialize()
        {
            if (!isinitialized)
            {
                var template = parent?.RulerItemTemplate;
                foreach (var item in items) item.DataContext = null;
                items.Clear();
                Children.Clear();
                for (int i = 0; i < 32; ++i)
                {
                    var @object = template?.LoadContent();
                    if (!(@object is FrameworkElement e))
                        @object = new MDataGridViewX0();
                    e = (FrameworkElement)@object;
                    items.Add(e);
                    Children.Add(e);
                }
                isinitialized = true;
            }
            Reset();
        }
        /// <summary>
        /// Binds ring offset i to the column for sx + i and reports sx + i as X, without the
        /// one-based shift used for rows.
        /// </summary>
        internal void Reset()
        {
            var root = parent?.Parent;
            if (root == null) return;
            for (int i = 0; i < items.Count(); ++i)
            {
                int j = sx + i;
                var element = items[(si + i) % items.Count()];
                element.DataContext = GetColumn(root, j);
                if (element is IMDataGridNotifyX notify) notify.X = j;
            }
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Moves one column per step toward x1. Going left, the previous ring slot takes column sx.
        /// Going right, the leftmost view is reused for the column after the last one held; for
        /// example, with sx = 0 and x1 = 1, view si gets column 32.
        /// </summary>
        internal void Move(int x0, int x1)
        {
            var root = parent?.Parent;
            if (root == null) return;
            if (x1 < sx)
            {
                while (x1 < sx)
                {
                    si = si <= 0 ? items.Count() - 1 : si - 1;
                    --sx;
                    var value = GetColumn(root, sx);
                    var e = items[si];
                    e.DataContext = value;
                    if (e is IMDataGridNotifyX notify) notify.X = sx;
                }
            }
            else if (x1 > sx)
            {
                for (var x = sx + items.Count() - 1; x1 > sx; ++sx)
                {
                    ++x;
                    var element = items[si];
                    var value = GetColumn(root, x);
                    element.DataContext = value;
                    if (element is IMDataGridNotifyX notify) notify.X = x;
                    si = si + 1 >= items.Count() ? 0 : si + 1;
                }
            }
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Only views that are Controls take the font.
        /// </summary>
        internal void SetFont(
            Typeface _ruler_typeface,
            double _ruler_fontsize)
        {
            foreach (var element in items)
            {
                if (element is Control control)
                {
                    control.FontSize = _ruler_fontsize;
                    control.FontFamily = _ruler_typeface.FontFamily;
                    control.FontStyle = _ruler_typeface.Style;
                    control.FontWeight = _ruler_typeface.Weight;
                    control.FontStretch = _ruler_typeface.Stretch;
                }
            }
        }
    }
}
