/*
 * Provides a vertical ruler for the SFC view that shows one label per group of scan rows, plus a
 * line under each group reaching into the dashed grid on its right. SfcRulerV holds the bindable
 * state: the item provider, the first visible row Y, the fractional scroll VY, the visible row
 * count VH, OverflowHeight and DashGridWidth. Changes to these either refill the inner panel or
 * just shift it with a negative top margin. SfcRulerVIn keeps a fixed pool of 64 cell/label/line
 * slots used as a ring that starts at index si. Whole-row scrolling moves si and refills the
 * slots, while cell sizing is delegated to the ancestor SfcView's UI_In helper, which reads the
 * cells in row order through IMVirStackHelpObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.Programs.SFCs.Rulers
{
    public class SfcRulerV : UserControl
    {
        /// <summary>
        /// These brushes are shared by all instances; the static constructor freezes them so the
        /// shared objects cannot be modified.
        /// </summary>
        public static readonly Brush Brush_Dash = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
        public static readonly Brush Brush_Border = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
        public static readonly Double DefaultWidth = 24;

        private SfcView parent;
        private SfcRulerVIn vin;

        static SfcRulerV()
        {
            Brush_Dash.Freeze();
            Brush_Border.Freeze();
        }

        public SfcRulerV()
        {
            // The inner panel exists before any dependency property callback can run, because
            // those callbacks call into vin.
            vin = new SfcRulerVIn(this);
            Content = vin;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        public static readonly DependencyProperty ItemProviderProperty = DependencyProperty.Register("ItemProvider", typeof(IMVirStackItemProvider), typeof(SfcRulerV), new PropertyMetadata(null, OnPropertyChanged_ItemProvider));
        public IMVirStackItemProvider ItemProvider
        {
            get
            {
                return (IMVirStackItemProvider)GetValue(ItemProviderProperty);
            }
            set
            {
                SetValue(ItemProviderProperty, value);
            }
        }
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnItemProviderChanged(e);
            }
        }
        /// <summary>
        /// The handler is moved from the old provider to the new one so a replaced provider no
        /// longer triggers refills. The pool is then refilled from slot 0 and the margin is
        /// recomputed for the new data.
        /// </summary>
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IMVirStackItemProvider)
            {
                ((IMVirStackItemProvider)e.OldValue).Changed -= OnItemProviderItemsSourceChanged;
            }
            if (e.NewValue is IMVirStackItemProvider)
            {
                ((IMVirStackItemProvider)e.NewValue).Changed += OnItemProviderItemsSourceChanged;
            }
            vin.Reset();
            UpdateInnerMargin();
        }
        /// <summary>
        /// Any change reported by the provider rebuilds every slot, because the grouping of rows
        /// into labels may have changed.
        /// </summary>
        private void OnItemProviderItemsSourceChanged(Object sender, MVirStackEventArgs e)
        {
            vin.Reset();
            UpdateInnerMargin();
        }

        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(Int32), typeof(SfcRulerV), new PropertyMetadata(0, OnPropertyChanged_Y));
        public Int32 Y
        {
            get
            {
                return (Int32)GetValue(YProperty);
            }
            set
            {
                SetValue(YProperty, value);
            }
        }
        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnYChanged(e);
            }
        }
        /// <summary>
        /// Y is the index of the first visible row. Its change rotates the ring by the same amount,
        /// so Y going from 10 to 13 advances si by 3 before the refill.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            vin.Move((Int32)e.OldValue, (Int32)e.NewValue);
            UpdateInnerMargin();
        }
        public static readonly DependencyProperty VYProperty = DependencyProperty.Register("VY", typeof(Double), typeof(SfcRulerV), new PropertyMetadata(0.0, OnPropertyChanged_VY));
        public Double VY
        {
            get
            {
                return (Double)GetValue(VYProperty);
            }
            set
            {
                SetValue(VYProperty, value);
            }
        }
        private static void OnPropertyChanged_VY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnVYChanged(e);
            }
        }
        /// <summary>
        /// VY is the fraction of a row scrolled past, so only the panel's offset changes and no
        /// refill is needed.
        /// </summary>
        protected virtual void OnVYChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public static readonly DependencyProperty VHProperty = DependencyProperty.Register("VH", typeof(Int32), typeof(SfcRulerV), new PropertyMetadata(0, OnPropertyChanged_VH));
        public Int32 VH
        {
            get
            {
                return (Int32)GetValue(VHProperty);
            }
            set
            {
                SetValue(VHProperty, value);
            }
        }
        private static void OnPropertyChanged_VH(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnVHChanged(e);
            }
        }
        protected virtual void OnVHChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public static readonly DependencyProperty OverflowHeightProperty = DependencyProperty.Register("OverflowHeight", typeof(Double), typeof(SfcRulerV), new PropertyMetadata(0.0, OnPropertyChanged_OverflowHeight));
        public Double OverflowHeight
        {
            get
            {
                return (Double)GetValue(OverflowHeightProperty);
            }
            set
            {
                SetValue(OverflowHeightProperty, value);
            }
        }
        private static void OnPropertyChanged_OverflowHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnOverflowHeightChanged(e);
            }
        }
        protected virtual void OnOverflowHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public static readonly DependencyProperty DashGridWidthProperty = DependencyProperty.Register("DashGridWidth", typeof(Double), typeof(SfcRulerV), new PropertyMetadata(0.0, OnPropertyChanged_DashGridWidth));
        public Double DashGridWidth
        {
            get
            {
                return (Double)GetValue(DashGridWidthProperty);
            }
            set
            {
                SetValue(DashGridWidthProperty, value);
            }
        }
        private static void OnPropertyChanged_DashGridWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerV)
            {
                ((SfcRulerV)d).OnDashGridWidthChanged(e);
            }
        }
        protected virtual void OnDashGridWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            // The clip extends DashGridWidth past the ruler's own width, because the lines are
            // arranged starting at x = ActualWidth and would otherwise be cut off.
            Clip = new RectangleGeometry(new Rect(0, 0, ActualWidth + DashGridWidth, ActualHeight));
            vin?.UpdateDashGridWidth();
        }

        public SfcView Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// This hides the base method rather than overriding it, so only calls made through a
        /// SfcRulerV-typed reference also invalidate the inner panel.
        /// </summary>
        public new void InvalidateMeasure()
        {
            base.InvalidateMeasure();
            vin.InvalidateMeasure();
        }
        public new void InvalidateArrange()
        {
            base.InvalidateArrange();
            vin.InvalidateArrange();
        }

        /// <summary>
        /// Shifts the inner panel up by VY times a row height. The row height is the first visible
        /// cell's height, or OverflowHeight once Y + VH reaches the provider's YCount. For example,
        /// VY = 0.5 with a 20-high first cell gives a top margin of -10.
        /// </summary>
        protected void UpdateInnerMargin()
        {
            if (ItemProvider == null)
            {
                return;
            }
            SfcRulerCell firststk = vin?.First;
            if (firststk == null)
            {
                return;
            }
            Double t = firststk.ActualHeight;
            if (Y + VH >= ItemProvider.YCount)
            {
                t = OverflowHeight;
            }

            vin.Margin = new Thickness(0, -VY * t, 0, 0);
        }
        /// <summary>
        /// Returns the cell height recorded for the i-th visible row at the last arrange; it is 0
        /// for a slot that has never been arranged.
        /// </summary>
        public Double GetUnitActualHeight(Int32 i)
        {
            return vin.GetUnitActualHeight(i);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The inner panel's measure and arrange fall back to the base Panel behaviour until
            // this ancestor is known, so the view is relaid out once it is found.
            parent = this.FindAncestor<SfcView>();
            vin.Reset();
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            var sz = sizeInfo.NewSize;
            // Uses the new size from sizeInfo to build the same widened clip as
            // OnDashGridWidthChanged.
            Clip = new RectangleGeometry(new Rect(0, 0, sz.Width + DashGridWidth, sz.Height));
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }
    }
    /// <summary>
    /// Holds the 64-slot ring of ruler cells, labels and lines. Slot (si + i) % 64 always shows row
    /// Y + i.
    /// </summary>
    public class SfcRulerVIn : Panel, IMVirStackHelpObject
    {
        private SfcRulerV parent;
        private List<SfcRulerCell> cells;
        private List<SfcRulerItem> items;
        private List<Line> lines;
        /// <summary>
        /// Stores each slot's cell height as captured in ArrangeOverride, indexed by slot rather
        /// than by row.
        /// </summary>
        private List<Double> uhs;
        /// <summary>
        /// si is the slot that holds row Y. sy is the value of Y used by the last refill.
        /// </summary>
        private Int32 si;
        private Int32 sy;

        public SfcRulerVIn(SfcRulerV _parent)
        {
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Stretch;

            parent = _parent;
            cells = new List<SfcRulerCell>();
            items = new List<SfcRulerItem>();
            lines = new List<Line>();
            uhs = new List<Double>();
            si = 0;
            sy = 0;

            // The pool size is fixed at 64, so at most 64 rows starting at Y are ever filled.
            for (Int32 i = 0; i < 64; i++)
            {
                SfcRulerCell c = new SfcRulerCell() { IsHitTestVisible = false };
                SfcRulerItem e = new SfcRulerItem();
                Line l = new Line() { IsHitTestVisible = false, StrokeThickness = 0.75, SnapsToDevicePixels = true };
                cells.Add(c);
                items.Add(e);
                lines.Add(l);
                uhs.Add(0);
                Children.Add(c);
                Children.Add(e);
                Children.Add(l);
            }

            Reset();
        }

        /// <summary>
        /// Returns the cell in the slot that shows row Y.
        /// </summary>
        public SfcRulerCell First
        {
            get
            {
                return cells[si];
            }
        }
        /// <summary>
        /// Walks the slots in row order from si and returns the first label that has a Core, or
        /// null if no label has one. LastCore walks the same ring backwards from the slot of row Y
        /// + 63.
        /// </summary>
        public ISfcScanItem FirstCore
        {
            get
            {
                for (Int32 i = 0; i < items.Count(); i++)
                {
                    var x = items[(si + i) % items.Count()];
                    if (x?.Core != null)
                    {
                        return x.Core;
                    }
                }
                return null;
            }
        }
        public ISfcScanItem LastCore
        {
            get
            {
                for (Int32 i = items.Count() - 1; i >= 0; i--)
                {
                    var x = items[(si + i) % items.Count()];
                    if (x?.Core != null)
                    {
                        return x.Core;
                    }
                }
                return null;
            }
        }

        Int32 IMVirStackHelpObject.Count
        {
            get
            {
                return items.Count();
            }
        }
        /// <summary>
        /// Lets the helper address cells by row offset regardless of si. For example, with si = 60,
        /// id 5 maps to slot 1.
        /// </summary>
        UIElement IMVirStackHelpObject.this[Int32 id]
        {
            get
            {
                return cells[(si + id) % items.Count()];
            }
        }

        // 计算尺寸
        protected override Size MeasureOverride(Size sz)
        {
            var stk = parent?.Parent;
            if (stk == null)
            {
                return base.MeasureOverride(sz);
            }

            // The view's helper sizes the cells. Labels and lines are measured here against the
            // whole available size.
            stk.UI_In.MeasureHelpV(this, sz);
            foreach (var i in items)
            {
                i.Measure(sz);
            }
            foreach (var l in lines)
            {
                l.Measure(sz);
            }

            return sz;
        }
        /// <summary>
        /// Groups consecutive rows under labels. A slot whose label has a Core starts a new group,
        /// and every slot with IsCoreExist adds its cell height to the group and widens it to the
        /// largest cell width. Each label is arranged only when the next group starts, or after the
        /// loop ends. Its line is then placed at the group's bottom, starting at the panel's right
        /// edge. For example, a group of rows 20, 20 and 30 high spans y = 0 to 70, with its line
        /// at y = 70.
        /// </summary>
        protected override Size ArrangeOverride(Size sz)
        {
            var stk = parent?.Parent;
            if (stk == null)
            {
                return base.ArrangeOverride(sz);
            }

            stk.UI_In.ArrangeHelpV(this, sz);
            SfcRulerItem ei = null;
            Line l = null;
            Double _x = 0.0;
            Double _w = 0.0;
            Double _h = 0.0;

            for (Int32 i = 0; i < items.Count(); i++)
            {
                var stkc = cells[(si + i) % items.Count()];
                var stke = items[(si + i) % items.Count()];
                var stkl = lines[(si + i) % items.Count()];
                // The height is recorded for every slot before grouping, so GetUnitActualHeight
                // works for continuation rows too.
                uhs[(si + i) % items.Count()] = stkc.RenderSize.Height;

                if (stke.Core != null)
                {
                    if (ei != null)
                    {
                        ei.Arrange(new Rect(0, _x, _w, _h));
                    }
                    if (l != null && parent != null)
                    {
                        l.Arrange(new Rect(this.ActualWidth, _x + _h, parent.DashGridWidth, 32));
                    }

                    ei = stke;
                    l = stkl;
                    // The next group begins where the finished group ends.
                    _x += _h;
                    _w = 0;
                    _h = 0;
                }
                else
                {
                    // A slot without a Core is placed on the current group's running rectangle.
                    stke.Arrange(new Rect(0, _x, _w, _h));
                    if (parent != null)
                    {
                        stkl.Arrange(new Rect(this.ActualWidth, _x + _h, parent.DashGridWidth, 32));
                    }
                }

                if (stke.IsCoreExist)
                {
                    _w = Math.Max(_w, stkc.RenderSize.Width);
                    _h += stkc.RenderSize.Height;
                }
            }

            // The final group has no following group to trigger its arrange, so it is arranged
            // here.
            if (ei != null)
            {
                ei.Arrange(new Rect(0, _x, _w, _h));
            }
            if (l != null && parent != null)
            {
                l.Arrange(new Rect(this.ActualWidth, _x + _h, parent.DashGridWidth, 32));
            }

            return sz;
        }

        /// <summary>
        /// Draws a solid border line when the item is on the SFC's last row and either comments are
        /// hidden or the item is a Unit. Otherwise the line is dashed 4-on, 4-off. For example,
        /// with Height = 10, an item at Y = 9 can get the solid line.
        /// </summary>
        protected void _RedrawLine(SfcRulerItem item, Line line)
        {
            var sfc = parent?.Parent?.Sfc;
            if (sfc == null)
            {
                return;
            }
            if (item.Core == null)
            {
                return;
            }

            if ((item.Core.Y + 1) >= sfc.Height)
            {
                if (!sfc.IsCommentVisible || item.Core.E == Enum_SfcScanItem.Unit)
                {
                    line.StrokeDashArray = null;
                    line.Stroke = SfcRulerH.Brush_Border;
                    return;
                }
            }
            line.StrokeDashArray = new DoubleCollection() { 4, 4 };
            line.Stroke = SfcRulerH.Brush_Dash;
        }

        /// <summary>
        /// Fills the slots from provider column 0, rows Y to Y + 63, starting at slot si. A label
        /// is shown only when its scan item's Y differs from the previous shown one. Later provider
        /// rows with the same Y stay collapsed, but they keep IsCoreExist set so their height still
        /// counts toward the group in ArrangeOverride.
        /// </summary>
        protected void _Reset()
        {
            if (parent?.ItemProvider == null)
            {
                return;
            }

            sy = parent.Y;
            // Starting at -1 makes the first scan item start a label unless its own Y is -1.
            Int32 yi = -1;

            for (Int32 i = 0; i < items.Count(); i++)
            {
                var item = parent.ItemProvider.GetItem(0, sy + i);
                var e = items[(si + i) % items.Count()];
                var l = lines[(si + i) % items.Count()];
                ISfcScanItem ei = item is ISfcScanItem ? (ISfcScanItem)item : null;

                if (ei != null && ei.Y != yi)
                {
                    yi = ei.Y;
                    e.Visibility = Visibility.Visible;
                    l.Visibility = Visibility.Visible;
                    e.DataContext = ei;
                    e.IsCoreExist = true;
                }
                else
                {
                    e.Visibility = Visibility.Collapsed;
                    l.Visibility = Visibility.Collapsed;
                    e.DataContext = null;
                    // A non-scan row gets IsCoreExist false, so it adds no height to any group.
                    e.IsCoreExist = ei != null;
                }
                _RedrawLine(e, l);
            }

            // The group layout depends on the new visibility and Core values, so the slots are
            // arranged again.
            this.InvalidateArrange();
        }
        // 重置
        public void Reset()
        {
            si = 0;
            _Reset();
        }
        // 移动
        // 通过修改 si 使得 _Reset 根据新的值填充栈
        public void Move(Int32 y0, Int32 y1)
        {
            // Wraps si into the range 0 to 63. For example, si = 62 moved by +5 becomes 67 and
            // then 3.
            si += y1 - y0;
            while (si < 0)
            {
                si += items.Count();
            }
            while (si >= items.Count())
            {
                si -= items.Count();
            }

            _Reset();
        }

        // 更新虚线宽度
        internal void UpdateDashGridWidth()
        {
            foreach (var l in lines)
            {
                // Each line runs horizontally from 0 to DashGridWidth in its own coordinates;
                // ArrangeOverride puts it at the panel's right edge.
                l.Y1 = l.Y2 = l.X1 = 0;
                l.X2 = parent.DashGridWidth;
            }
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        public Double GetUnitActualHeight(Int32 i)
        {
            // Maps row offset i to its slot through the same ring formula as the cells.
            return uhs[(si + i) % uhs.Count()];
        }
    }
}
