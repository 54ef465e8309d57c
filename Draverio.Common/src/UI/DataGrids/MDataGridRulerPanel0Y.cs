/*
 * Holds a fixed ring of 64 recycled row views for the vertical ruler and keeps them bound to
 * consecutive grid items. si is the list position of the view showing row sy, so the view at
 * visible offset id is items[(si + id) % 64]. Move rotates si and rebinds only the views that
 * cross the edge, while Reset rebinds all of them. Width comes from the grid's first column, and
 * height comes from the grid's virtual stack helper, to which the panel passes itself.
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
    public class MDataGridRulerPanel0Y : Panel, IMVirStackHelpObject
    {
        private MDataGridRuler0Y parent;
        private List<FrameworkElement> items;
        private bool isinitialized;
        /// <summary>
        /// si is the list index of the topmost view and sy is the row that view shows. Both start
        /// at 0 and change together in Move.
        /// </summary>
        private int si, sy;

        public MDataGridRulerPanel0Y(MDataGridRuler0Y _parent)
        {
            VerticalAlignment = VerticalAlignment.Top;
            parent = _parent;
            items = new List<FrameworkElement>();
            Initialize();
        }

        public int SI => si;
        public int SY => sy;
        int IMVirStackHelpObject.Count => items.Count();
        public UIElement this[int id] => items[((si + id) % items.Count())];
        /// <summary>
        /// Width is the first column's width, or 64 when there are no columns. Height comes from
        /// MeasureHelpV on the grid's UI_In, or stays the available height when either is missing.
        /// </summary>
        protected override Size MeasureOverride(Size sz)
        {
            var root = parent?.Parent;
            if (root == null) return base.MeasureOverride(sz);
            var column0 = root.Columns.FirstOrDefault();
            MVirStack grid = root.GridXY;
            double w = column0?.Width ?? 64;
            sz.Width = w;
            sz = grid?.UI_In?.MeasureHelpV(this, sz) ?? sz;
            return new Size(w, sz.Height);
        }

        protected override Size ArrangeOverride(Size sz)
        {
            var root = parent?.Parent;
            if (root == null) return base.ArrangeOverride(sz);
            var column0 = root.Columns.FirstOrDefault();
            MVirStack grid = root.GridXY;
            double w = column0?.Width ?? 64;
            sz.Width = w;
            sz = grid?.UI_In?.ArrangeHelpV(this, sz) ?? sz;
            return new Size(w, sz.Height);
        }
        /// <summary>
        /// The isinitialized flag makes element creation happen only once. A missing template, or a
        /// template whose content is not a FrameworkElement, falls back to a default
        /// MDataGridView0Y. Every call ends in Reset.
        /// </summary>
        internal void Initialize()
        {
            if (!isinitialized)
            {
                var template = parent?.RulerItemTemplate;
                foreach (var item in items) item.DataContext = null;
                items.Clear();
                Children.Clear();
                for (int i = 0; i < 64; ++i)
                {
                    var @object = template?.LoadContent();
                    if (!(@object is FrameworkElement e))
                        @object = new MDataGridView0Y();
                    e = (FrameworkElement)@object;
                    items.Add(e);
                    Children.Add(e);
                }
                si = sy = 0;
                isinitialized = true;
            }
            Reset();
        }
        /// <summary>
        /// Binds ring offset i to item sy + i, or to null past either end of the items. The number
        /// given to the view is the row index, one higher when RowStart1 is set. Returns early
        /// while the grid has not been found.
        /// </summary>
        internal void Reset()
        {
            var root = parent?.Parent;
            if (root == null) return;
            for (int i = 0; i < items.Count(); ++i)
            {
                // This local shadows the field, which is read as this.si on the next line.
                int si = sy + i;
                var element = items[(this.si + i) % items.Count()];
                element.DataContext = si >= 0 && si < root.Items.Count ? root.Items[si] : null;
                if (root.RowStart1) ++si;
                if (element is IMDataGridNotifyY notify)
                    notify.Y = si;
            }
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Steps one row at a time toward y1. Going up, si moves back with wrap-around and the view
        /// it lands on takes the new top row sy. Going down, the current top view is reused for the
        /// row just past the bottom. For example, with sy = 0, si = 0 and y1 = 2, view 0 gets row
        /// 64, view 1 gets row 65, and sy and si both end at 2.
        /// </summary>
        internal void Move(int y0, int y1)
        {
            var root = parent?.Parent;
            if (root == null) return;
            if (y1 < sy)
            {
                while (y1 < sy)
                {
                    si = si <= 0 ? items.Count() - 1 : si - 1;
                    --sy;
                    var value = sy >= 0 && sy < root.Items.Count ? root.Items[sy] : null;
                    int y = sy;
                    if (root.RowStart1) ++y;
                    var e = items[si];
                    e.DataContext = value;
                    if (e is IMDataGridNotifyY notify)
                        notify.Y = y;
                }
            }
            else if (y1 > sy)
            {
                // y starts at the last row held, sy + 63, and is incremented before use; the loop
                // header advances sy.
                for (var y = sy + items.Count() - 1; y1 > sy; ++sy)
                {
                    ++y;
                    var e = items[si];
                    var value = y >= 0 && y < root.Items.Count ? root.Items[y] : null;
                    int y2 = y;
                    e.DataContext = value;
                    if (root.RowStart1) ++y2;
                    if (e is IMDataGridNotifyY notify)
                        notify.Y = y2;
                    si = si + 1 >= items.Count() ? 0 : si + 1;

                }
            }
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Applies the font only to views that are Controls; other elements are skipped.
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
