/*
 * Draws the vertical ruler beside a ladder, STL or FBD view. A UserControl wraps an inner panel
 * that recycles a fixed ring of 72 ruler items, each covering one group of provider rows, plus a
 * tick line per item drawn to the right of the ruler. Setting ItemProvider, or a Changed event
 * from it, rebuilds the ring through Reset. Changing Y scrolls the ring through Move, which reuses
 * items from the ring's far end instead of rebuilding it. After either, UpdateInnerMargin shifts
 * the inner panel upward by a pixel amount taken from the scroll offset inside the first group.
 * Item mouse and expander events pass out through the panel's events and then the control's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Markup;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.Programs.Ladders.Rulers
{
    /// <summary>
    /// 梯形图纵向标尺控制件。
    /// </summary>
    public class LadRulerV : UserControl
    {
        public static readonly double DefaultWidth = 80.0;

        /// <summary>
        /// 为 ItemProvider 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty ItemProviderProperty = DependencyProperty.Register("ItemProvider", typeof(IMVirStackItemProvider), typeof(LadRulerV), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ItemProvider)));
        /// <summary>
        /// 为 Y 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(int), typeof(LadRulerV), new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_Y)));
        /// <summary>
        /// 为 VY 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty VYProperty = DependencyProperty.Register("VY", typeof(double), typeof(LadRulerV), new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged_VY)));
        /// <summary>
        /// 为 VH 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty VHProperty = DependencyProperty.Register("VH", typeof(int), typeof(LadRulerV), new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_VH)));

        public static readonly DependencyProperty OverflowHeightProperty = DependencyProperty.Register("OverflowHeight", typeof(double), typeof(LadRulerV), new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged_OverflowHeight)));
        
        /// <summary>
        /// 为 DashGridWidth 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty DashGridWidthProperty = DependencyProperty.Register("DashGridWidth", typeof(double), typeof(LadRulerV), new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged_DashGridWidth)));
        /// <summary>
        /// 为 IsSoftDisabled 依赖属性提供标识。
        /// </summary>
        public static readonly DependencyProperty IsSoftDisabledProperty = DependencyProperty.Register("IsSoftDisabled", typeof(bool), typeof(LadRulerV), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsSoftDisabled)));

        /// <summary>
        /// Inner panel holding the recycled items; created once in the constructor and set as
        /// Content, and every property handler below reaches into it.
        /// </summary>
        private LadRulerVIn vin;

        /// <summary>
        /// 初始化一个新控制件。
        /// </summary>
        public LadRulerV()
        {
            // The panel's constructor calls Reset, which does nothing yet because ItemProvider
            // still holds its null default.
            this.vin = new LadRulerVIn(this);
            vin.ItemMouseDown += OnButtonMouseDown;
            vin.ItemMouseUp += OnButtonMouseUp;
            vin.ExpanderClick += OnExpanderClick;
            this.Content = vin;
        }

        /// <summary>
        /// Source of rows: the inner panel asks it for GetItem(0, y) per row and for YCount, and
        /// this control listens to its Changed event.
        /// </summary>
        public IMVirStackItemProvider ItemProvider
        {
            get { return (IMVirStackItemProvider)GetValue(ItemProviderProperty); }
            set { SetValue(ItemProviderProperty, value); }
        }
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnItemProviderChanged(e); }
        }
        /// <summary>
        /// Moves the Changed subscription from the old provider to the new one, so a replaced
        /// provider no longer causes resets, then rebuilds the ring; Reset must run before
        /// UpdateInnerMargin because the margin reads the new first item and SY.
        /// </summary>
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IMVirStackItemProvider) { ((IMVirStackItemProvider)e.OldValue).Changed -= OnItemProviderItemsSourceChanged; }
            if (e.NewValue is IMVirStackItemProvider) { ((IMVirStackItemProvider)e.NewValue).Changed += OnItemProviderItemsSourceChanged; }

            vin.Reset();
            UpdateInnerMargin();
        }
        /// <summary>
        /// Any change in the provider's content rebuilds all items from the current Y rather than
        /// patching individual items.
        /// </summary>
        private void OnItemProviderItemsSourceChanged(object sender, MVirStackEventArgs e)
        {
            vin.Reset();
            UpdateInnerMargin();
        }

        /// <summary>
        /// 获取或设置 Y 依赖属性的值。
        /// </summary>
        public int Y
        {
            get { return (int)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }
        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnYChanged(e); }
        }
        /// <summary>
        /// Move reuses items at the ends of the ring instead of refilling all 72, and the margin is
        /// then recomputed against the new first item.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            vin.Move((int)e.OldValue, (int)e.NewValue);
            UpdateInnerMargin();
        }

        /// <summary>
        /// 获取或设置 VY 依赖属性的值。
        /// </summary>
        public double VY
        {
            get { return (double)GetValue(VYProperty); }
            set { SetValue(VYProperty, value); }
        }
        private static void OnPropertyChanged_VY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnVYChanged(e); }
        }
        /// <summary>
        /// VY is added to the row offset inside the first group, so it acts as a fraction of a row;
        /// it changes only the pixel offset, never which items the ring holds.
        /// </summary>
        protected virtual void OnVYChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        /// <summary>
        /// 获取或设置 VH 依赖属性的值。
        /// </summary>
        public int VH
        {
            get { return (int)GetValue(VHProperty); }
            set { SetValue(VHProperty, value); }
        }
        private static void OnPropertyChanged_VH(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnVHChanged(e); }
        }
        /// <summary>
        /// Only recomputes the margin; the ring contents stay as they are.
        /// </summary>
        protected virtual void OnVHChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public double OverflowHeight
        {
            get { return (double)GetValue(OverflowHeightProperty); }
            set { SetValue(OverflowHeightProperty, value); }
        }
        private static void OnPropertyChanged_OverflowHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnOverflowHeightChanged(e); }
        }
        /// <summary>
        /// Only recomputes the margin; the ring contents stay as they are.
        /// </summary>
        protected virtual void OnOverflowHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        /// <summary>
        /// 获取或设置 DashGridWidth 依赖属性的值。
        /// </summary>
        public double DashGridWidth
        {
            get { return (double)GetValue(DashGridWidthProperty); }
            set { SetValue(DashGridWidthProperty, value); }
        }
        private static void OnPropertyChanged_DashGridWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnDashGridWidthChanged(e); }
        }
        /// <summary>
        /// Tick lines are arranged at x = ActualWidth, outside the control's own width, so the clip
        /// is widened to the right by DashGridWidth to keep them visible; then each line's stroke
        /// is stretched to the new width.
        /// </summary>
        protected virtual void OnDashGridWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth + DashGridWidth, this.ActualHeight));

            if (vin != null) { vin.UpdateDashGridWidth(); }
            
        }

        /// <summary>
        /// 获取或设置 IsSoftDisabled 依赖属性的值。
        /// </summary>
        public bool IsSoftDisabled
        {
            get { return (bool)GetValue(IsSoftDisabledProperty); }
            set { SetValue(IsSoftDisabledProperty, value); }
        }
        private static void OnPropertyChanged_IsSoftDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadRulerV) { ((LadRulerV)d).OnIsSoftDisabledChanged(e); }
        }
        /// <summary>
        /// While IsSoftDisabled is set, UpdateInnerMargin treats VY as 0, so the ruler offset
        /// follows whole rows only.
        /// </summary>
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        /// <summary>
        /// 使布局系统重新测量此元素。
        /// </summary>
        public new void InvalidateMeasure()
        {
            // Declared with new rather than override, so this runs only when called through a
            // LadRulerV reference, as from OnRenderSizeChanged; it invalidates the inner panel as
            // well.
            base.InvalidateMeasure();
            if (vin != null) { vin.InvalidateMeasure(); }
        }
        /// <summary>
        /// 使布局系统重新排列此元素。
        /// </summary>
        public new void InvalidateArrange()
        {
            base.InvalidateArrange();
            if (vin != null) { vin.InvalidateArrange(); }
        }

        /// <summary>
        /// Computes how far to pull the inner panel up so the ruler matches a scroll position
        /// inside the first group. The default case spreads the group's pixel height evenly over
        /// its rows: with CoreSpan 4, Height 80, Y - SY = 1 and VY 0.5, hd = 1.5 / 4 = 0.375 and
        /// extra = 30 pixels.
        /// </summary>
        protected void UpdateInnerMargin()
        {
            if (this.ItemProvider == null) { return; }

            // 确定滚动比例、修正量等
            LadRulerItem first = vin.First;
            // Without a first item, or with a zero span to divide by, the previous margin is kept
            // unchanged.
            if (first == null || first.CoreSpan == 0) { return; }
            double hd = ((IsSoftDisabled ? 0.0 : this.VY) + (Y - vin.SY)) / first.CoreSpan;
            double extra = first.Height * hd;

            // The owning ladder is taken from whichever core the first item carries, later checks
            // winning if several are set; its ShowMode decides whether comment rows are shown.
            Draverio.Common.Programs.Ladders.ILad lad = null;
            if (first.LadCore != null) { lad = first.LadCore.Lad; }
            if (first.StlCore != null) { lad = first.StlCore.Stl.Lad; }
            if (first.FbdCore != null) { lad = first.FbdCore.Fbd.Lad; }

            if (first.LadCore != null)
            {
                // A ladder comment group does not scale evenly: its first three rows each take
                // UnitHeight, so Y - SY = 1 with VY 0.25 gives extra = 1.25 × UnitHeight. From the
                // fourth row on, extra is three units plus VY times that row's CommentHeight.
                if (first.LadCore.E == Draverio.Common.Programs.Ladders.Enum_ILadScanItem.Comment && lad != null && (lad.ShowMode & Draverio.Common.Programs.Ladders.Enum_ShowMode.Comment) != 0)
                {
                    if (Y - vin.SY < 3)
                    {
                        hd = (IsSoftDisabled ? 0.0 : this.VY) + (Y - vin.SY);
                        extra = LadViewItem.UnitHeight * hd;
                    }
                    else if (first.LadCore.Row != null)
                    {
                        extra = LadViewItem.UnitHeight * 3.0;
                        if (!IsSoftDisabled) { extra += this.VY * first.LadCore.Row.CommentHeight; }
                    }
                }
            }
            else if (first.StlCore != null)
            {
                if (first.StlCore.E == Draverio.Common.Programs.STLs.Enum_IStlScanItem.Unit)
                {
                    // An STL unit group has one unit-height row before its comment: while that row
                    // is at the top only VY units are scrolled; past it, one unit plus VY times
                    // the comment row's height.
                    if (lad != null && (lad.ShowMode & Draverio.Common.Programs.Ladders.Enum_ShowMode.Comment) != 0)
                    {
                        if (Y - vin.SY < 1)
                        {
                            hd = IsSoftDisabled ? 0.0 : this.VY;
                            extra = LadViewItem.UnitHeight * hd;
                        }
                        else if (first.StlCore.StlNet != null)
                        {
                            // If the STL net has no row at the core's Y, the evenly scaled extra
                            // computed above is kept.
                            Draverio.Common.Programs.STLs.IStlRow row = first.StlCore.StlNet.GetRow(first.StlCore.Y);
                            if (row != null)
                            {
                                extra = LadViewItem.UnitHeight;
                                if (!IsSoftDisabled) { extra += this.VY * row.CommentHeight; }
                            }
                        }
                    }
                }
                else if (first.StlCore.E == Draverio.Common.Programs.STLs.Enum_IStlScanItem.Device)
                {
                    // 寄存器部分的注释暂不显示，意味着无法折行也无法修改行高
                    // 行内排队引脚的内容暂不显示，意味着无法折列

                }
            }
            else if (first.FbdCore != null)
            {
                // Same rule as for STL units, applied to FBD comment groups; the row is read
                // through the net's list indexer at the core's Y.
                if (first.FbdCore.E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.Comment && lad != null && (lad.ShowMode & Draverio.Common.Programs.Ladders.Enum_ShowMode.Comment) != 0)
                {
                    if (Y - vin.SY < 1)
                    {
                        hd = IsSoftDisabled ? 0.0 : this.VY;
                        extra = LadViewItem.UnitHeight * hd;
                    }
                    else if (first.FbdCore.FbdNet != null)
                    {
                        Draverio.Common.Programs.FBDs.IFbdRow row = ((Draverio.Common.Collection.IQList<Draverio.Common.Programs.FBDs.IFbdRow>)first.FbdCore.FbdNet)[first.FbdCore.Y];
                        if (row != null)
                        {
                            extra = LadViewItem.UnitHeight;
                            if (!IsSoftDisabled) { extra += this.VY * row.CommentHeight; }
                        }
                    }
                }
            }
            // A negative top with a matching positive bottom shifts the panel up by extra without
            // changing its height; this is the only place the panel's margin is set.
            vin.Margin = new Thickness(0, -extra, 0, extra);


        }

        /// <summary>
        /// 发生在按钮被按下时。
        /// </summary>
        public event MouseButtonEventHandler ButtonMouseDown;
        /// <summary>
        /// 发生在按钮被释放时。
        /// </summary>
        public event MouseButtonEventHandler ButtonMouseUp;
        /// <summary>
        /// 发生在选择栏被点选时。
        /// </summary>
        public event RoutedEventHandler ExpanderClick;

        /// <summary>
        /// Clips to the new size widened by DashGridWidth for the tick lines, then relays out;
        /// these calls go to the new methods above, so the inner panel is invalidated too.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            Size s = sizeInfo.NewSize;
            s.Width += DashGridWidth;
            this.Clip = new RectangleGeometry(new Rect(s));


            this.InvalidateMeasure();
            this.InvalidateArrange();
        }
        /// <summary>
        /// The sender is the LadRulerItem that was pressed, passed through the inner panel
        /// unchanged.
        /// </summary>
        private void OnButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ButtonMouseDown != null) { ButtonMouseDown(sender, e); }
        }
        private void OnButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ButtonMouseUp != null) { ButtonMouseUp(sender, e); }
        }
        private void OnExpanderClick(object sender, RoutedEventArgs e)
        {
            if (ExpanderClick != null) { ExpanderClick(sender, e); }
        }
    }
    /// <summary>
    /// Panel that stacks a fixed ring of ruler items from top to bottom starting at index si, each
    /// followed by a tick line just right of the panel at the item's bottom edge.
    /// </summary>
    public class LadRulerVIn : Panel
    {
        private LadRulerV parent;   // 顶部容器
        /// <summary>
        /// items[k] and lines[k] form a pair by index; both lists are filled once in the
        /// constructor and never resized.
        /// </summary>
        private List<LadRulerItem> items;   // 元素容器
        private List<Line> lines;   // 元素对应的突刺线

        /// <summary>
        /// Index in items of the topmost shown entry; the entry before it in the ring is si - 1, or
        /// the last index when si is 0.
        /// </summary>
        private int si;     // 序号量，从 0 开始计数，循环
        /// <summary>
        /// Provider row at which that topmost entry starts, as found by _GetUp or taken from that
        /// entry's CoreY.
        /// </summary>
        private int sy;     // 序量，指代元素对应的网络行号

        /// <summary>
        /// 初始化一个新实例。
        /// </summary>
        /// <param name="_parent">指代父对象。</param>
        public LadRulerVIn(LadRulerV _parent)
        {
            this.parent = _parent;
            this.items = new List<LadRulerItem>();
            this.lines = new List<Line>();
            this.si = 0;
            this.sy = 0;

            // 缓存一定量的试口
            for (int i = 0; i < 72; i++)
            {
                // Each entry is created and wired to the forwarding handlers once, and afterwards
                // only its data changes; 72 bounds how many groups the ring holds at one time.
                LadRulerItem item = new LadRulerItem();
                // Lines ignore hit testing, so they never take mouse input from the items.
                Line line = new Line() { IsHitTestVisible = false, StrokeThickness = 0.75, SnapsToDevicePixels = false };
                item.MouseDown += OnItemMouseDown;
                item.MouseUp += OnItemMouseUp;
                item.ExpanderClick += OnItemExpanderClick;

                items.Add(item);
                lines.Add(line);
                this.Children.Add(item);
                this.Children.Add(line);
            }

            // Returns at once while the parent has no ItemProvider, as during construction.
            this.Reset();
        }

        /// <summary>
        /// 获取 si 的值。
        /// </summary>
        public int SI { get { return si; } }
        /// <summary>
        /// 获取 sy 的值。
        /// </summary>
        public int SY { get { return sy; } }
        /// <summary>
        /// 获取第一个元素试图。
        /// </summary>
        public LadRulerItem First { get { return items[si]; } }

        internal void UpdateDashGridWidth()
        {
            // Each line is a horizontal stroke from x = 0 to DashGridWidth at y = 0;
            // ArrangeOverride then places it at its item's bottom edge.
            foreach (Line line in lines) { line.Y1 = line.Y2 = 0; line.X1 = 0; line.X2 = parent.DashGridWidth; }
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        protected override Size MeasureOverride(Size sz)
        {
            // Every item is measured with the full offered size and every line with DashGridWidth
            // by 32; the offered size is returned as the panel's own.
            foreach (LadRulerItem item in items) { item.Measure(sz); }
            foreach (Line line in lines) { line.Measure(parent != null ? new Size(parent.DashGridWidth, 32.0) : sz); }
            return sz;
        }
        protected override Size ArrangeOverride(Size sz)
        {
            // Ring order, not list order, sets vertical order: with si 70 the items are placed 70,
            // 71, 0, 1, … 69. Items are sized by their own Width and Height, and each line's rect
            // starts at x = ActualWidth, at the bottom of its item.
            double h = 0.0;
            LadRulerItem first = items[si];
            Line line = lines[si];
            first.Arrange(new Rect(0, h, first.Width, first.Height));
            if (parent != null) { line.Arrange(new Rect(this.ActualWidth, h + first.Height, parent.DashGridWidth, first.Height)); }
            h += first.Height;


            // 依次向下排列内容
            for (int i = si + 1; i != si; i++)
            {
                // i 用于回环
                if (i >= items.Count()) { i = 0; }

                // 如果回过头来，中断循环
                if (i == si) { break; }

                // 排列当前内容
                LadRulerItem item = items[i];
                line = lines[i];
                item.Arrange(new Rect(0, h, item.Width, item.Height));
                if (parent != null) { line.Arrange(new Rect(this.ActualWidth, h + item.Height, parent.DashGridWidth, item.Height)); }
                h += item.Height;
            }

            // 全部排列完毕
            return sz;
        }

        /// <summary>
        /// 为试口设置数据内容。
        /// </summary>
        /// <param name="item">试口。</param>
        /// <param name="line">突刺线。</param>
        protected void _RedrawLine(LadRulerItem item, Line line)
        {
            if (parent == null || parent.ItemProvider == null) { return; }
            // An item whose rows end exactly at YCount is the last group and gets a solid border
            // line.
            if (item.CoreY + item.CoreSpan == parent.ItemProvider.YCount) { line.StrokeDashArray = null; line.Stroke = LadRulerH.Brush_Border; return; }
            // Ladder device and last-line entries show no line.
            if (item.LadCore != null && item.LadCore.E == Draverio.Common.Programs.Ladders.Enum_ILadScanItem.Device) { line.StrokeDashArray = null; line.Stroke = null; return; }
            if (item.LadCore != null && item.LadCore.E == Draverio.Common.Programs.Ladders.Enum_ILadScanItem.LastLine) { line.StrokeDashArray = null; line.Stroke = null; return; }
            // Other groups starting inside the provider's rows get a 4-on, 4-off dash; items lying
            // past the end of the rows get no stroke.
            if (item.CoreY < parent.ItemProvider.YCount) { line.StrokeDashArray = new DoubleCollection(new double[] { 4, 4 }); line.Stroke = LadRulerItem.VisualStyle.DashBrushDefault; return; }
            line.StrokeDashArray = null; line.Stroke = null;
        }
        /// <summary>
        /// 重置游标。
        /// </summary>
        public void Reset()
        {
            // Rebuilds the whole ring: the top item starts at the group containing Y, found by
            // walking up with _GetUp, and each next item starts where _GetDown finds the next
            // group.
            if (parent == null || parent.ItemProvider == null) { return; }
            this.si = 0;
            this.sy = parent.Y;

            object obj = this._GetUp(ref sy);
            int j = sy;
            for (int k = 0; k < items.Count(); k++)
            {
                LadRulerItem item = items[k];
                Line line = lines[k];
                item.DataContext = obj;
                item.CoreX = 0;
                item.CoreY = j;
                obj = this._GetDown(ref j);
                // The span is the distance between consecutive group starts: groups starting at
                // rows 4 and 7 give CoreY 4 and CoreSpan 3.
                item.CoreSpan = j - items[k].CoreY;
                _RedrawLine(item, line);
            }

            this.InvalidateArrange();
        }
        /// <summary>
        /// 将内部游标从行 y0 移动到行 y1 。
        /// </summary>
        /// <param name="y0">初始行。</param>
        /// <param name="y1">结束行。</param>
        public void Move(int y0, int y1)
        {
            // The target top is y1 moved up to its group's first row; comparing it with sy picks
            // the scroll direction.
            if (parent == null || parent.ItemProvider == null) { return; }
            int j = y1;
            object obj = _GetUp(ref j);
            if (j < sy)
            {
                // 这是一个向上移动指令

                int i = sy - 1;
                obj = _GetUp(ref i);        // 这里采用先加载，再赋值的形式，为的是保证唯一内存性
                // Scrolling up: for each group between j and the current top, the ring's last item
                // is recycled as the new first item, spanning to the start of the previous first
                // item. Example: sy 10, group above at 7, j = 7: si goes from 0 to 71, that item
                // gets CoreY 7 and CoreSpan 3, and sy becomes 7.
                while (i >= j)
                {
                    int y2 = this.items[si].CoreY;
                    si = si <= 0 ? items.Count() - 1 : si - 1;
                    LadRulerItem item = items[si];
                    Line line = lines[si];
                    item.DataContext = obj;
                    item.CoreX = 0;
                    item.CoreY = i;
                    item.CoreSpan = y2 - i;
                    _RedrawLine(item, line);

                    i--;
                    obj = _GetUp(ref i);
                }

                sy = j;
            }
            else if (j > sy)
            {
                // 这是一个向下移动指令

                int i = si <= 0 ? items.Count() - 1 : si - 1;
                // Scrolling down: u starts at the bottom item's row, so _GetDown yields the group
                // after the bottom of the ring.
                int u = this.items[i].CoreY;
                // While the top item ends above j, it moves to the bottom holding the next group;
                // unlike Reset, its span is the scan item's HI, or 1 for other objects. Example:
                // top rows 0–1, next groups at 2 and 3, j = 3: two items move down and sy ends at
                // 3.
                while (j > sy && this.items[si].CoreY + this.items[si].CoreSpan - 1 < j)
                {
                    obj = _GetDown(ref u);
                    LadRulerItem item = items[si];
                    Line line = lines[si];
                    item.DataContext = obj;
                    item.CoreSpan = obj is Draverio.Common.Programs.Ladders.ILadScanItem ? ((Draverio.Common.Programs.Ladders.ILadScanItem)obj).HI : (
                        obj is Draverio.Common.Programs.STLs.IStlScanItem ? ((Draverio.Common.Programs.STLs.IStlScanItem)obj).HI : (
                        obj is Draverio.Common.Programs.FBDs.IFbdScanItem ? ((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).HI : 1 ));
                    item.CoreX = 0;
                    item.CoreY = u;
                    _RedrawLine(item, line);

                    i = si;
                    si = si + 1 >= items.Count() ? 0 : si + 1;
                    sy = this.items[si].CoreY; // 显式调整
                }
            }

            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        /// <summary>
        /// Decides whether a provider item starts a ruler group; items failing it are continuation
        /// rows folded into the group above. Null counts as a start, which ends the _GetUp and
        /// _GetDown walks. Output lines never start a group; a last line does only at Y -1, 0 or
        /// the net's final table row; ladder items with YI above 0, and STL or FBD devices with YI
        /// above 0, continue a group.
        /// </summary>
        protected bool _IsTop(object obj)
        {
            if (obj == null) { return true; }

            if (obj is Draverio.Common.Programs.Ladders.ILadScanItem)
            {
                if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).E == Draverio.Common.Programs.Ladders.Enum_ILadScanItem.OutputLine) { return false; }
                if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).E == Draverio.Common.Programs.Ladders.Enum_ILadScanItem.LastLine)
                {
                    if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).Y == -1) { return true; }
                    if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).Y == 0) { return true; }
                    if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).Y == ((Draverio.Common.Programs.Ladders.ILadScanItem)obj).Net.TableCount - 1) { return true; }
                    return false;
                }
                if (((Draverio.Common.Programs.Ladders.ILadScanItem)obj).YI > 0) { return false; }
            }
            if (obj is Draverio.Common.Programs.STLs.IStlScanItem)
            {
                if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).E == Draverio.Common.Programs.STLs.Enum_IStlScanItem.OutputLine) { return false; }
                if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).E == Draverio.Common.Programs.STLs.Enum_IStlScanItem.LastLine)
                {
                    if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).Y == -1) { return true; }
                    if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).Y == 0) { return true; }
                    if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).Y == ((Draverio.Common.Programs.STLs.IStlScanItem)obj).StlNet.LadNet.TableCount - 1) { return true; }
                    return false;
                }
                if (((Draverio.Common.Programs.STLs.IStlScanItem)obj).E == Draverio.Common.Programs.STLs.Enum_IStlScanItem.Device && ((Draverio.Common.Programs.STLs.IStlScanItem)obj).YI > 0) { return false; }
            }
            if (obj is Draverio.Common.Programs.FBDs.IFbdScanItem)
            {
                if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.OutputLine) { return false; }
                if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.LastLine)
                {
                    if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).Y == -1) { return true; }
                    if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).Y == 0) { return true; }
                    if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).Y == ((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).FbdNet.LadNet.TableCount - 1) { return true; }
                    return false;
                }
                if (((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.Device && ((Draverio.Common.Programs.FBDs.IFbdScanItem)obj).YI > 0) { return false; }
            }
            return true;
        }
        /// <summary>
        /// Leaves y on the found row: it tests y itself first, then steps up one row at a time.
        /// </summary>
        protected object _GetUp(ref int y)
        {
            if (parent == null || parent.ItemProvider == null) { return null; }

            object obj = parent.ItemProvider.GetItem(0, y);
            while (!_IsTop(obj)) { obj = parent.ItemProvider.GetItem(0, --y); }
            return obj;
        }
        /// <summary>
        /// Always moves at least one row, so passing a group's start yields the next group, not the
        /// same one.
        /// </summary>
        protected object _GetDown(ref int y)
        {
            if (parent == null || parent.ItemProvider == null) { return null; }

            object obj = parent.ItemProvider.GetItem(0, ++y);
            while (!_IsTop(obj)) { obj = parent.ItemProvider.GetItem(0, ++y); }
            return obj;
        }

        /// <summary>
        /// 发生在按钮被按下时。
        /// </summary>
        public event MouseButtonEventHandler ItemMouseDown;
        /// <summary>
        /// 发生在按钮被释放时。
        /// </summary>
        public event MouseButtonEventHandler ItemMouseUp;
        /// <summary>
        /// 发生在选择栏被点选时。
        /// </summary>
        public event RoutedEventHandler ExpanderClick;

        /// <summary>
        /// Raised only when there is a subscriber; LadRulerV subscribes in its constructor and
        /// passes the event on.
        /// </summary>
        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ItemMouseDown != null) { ItemMouseDown(sender, e); }
        }
        private void OnItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ItemMouseUp != null) { ItemMouseUp(sender, e); }
        }
        private void OnItemExpanderClick(object sender, RoutedEventArgs e)
        {
            if (ExpanderClick != null) { ExpanderClick(sender, e); }
        }
    }
}
