/*
 * Draws a horizontal column ruler for a ladder grid. A UserControl wraps an inner panel that holds
 * 32 reusable header items, each paired with a vertical separator line, and lays them out as a
 * ring starting at a moving slot. The host sets ItemProvider, X (the first visible column), VX (a
 * fractional scroll measured in item widths) and DashGridHeight. A provider change refills every
 * slot from X, an X change refills only the slots that scroll off, and VX slides the inner panel
 * sideways through its Margin. Separator lines hang below the ruler's own height, so the control's
 * Clip is extended by DashGridHeight, and mouse presses on items are forwarded outward unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.Programs.Ladders.Rulers
{
    /// <summary>
    /// 回路首尾标尺
    /// </summary>
    public class LadRulerH : UserControl
    {
        /// <summary>
        /// 画刷
        /// </summary>
        public static readonly Brush Brush_Dash = new SolidColorBrush(Color.FromArgb(0xFF, 160, 160, 160));

        /// <summary>
        /// 画刷
        /// </summary>
        public static readonly Brush Brush_Border = new SolidColorBrush(Color.FromArgb(0xFF, 64, 64, 64));

        /// <summary>
        /// 默认高
        /// </summary>
        public static readonly double DefaultHeight = 24d;

        /// <summary>
        /// 提供器
        /// </summary>
        public static readonly DependencyProperty ItemProviderProperty = DependencyProperty.Register(nameof(ItemProvider), typeof(IMVirStackItemProvider), typeof(LadRulerH), new PropertyMetadata(null, OnPropertyChanged_ItemProvider));

        /// <summary>
        /// 顶端索引位置
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(nameof(X), typeof(int), typeof(LadRulerH), new PropertyMetadata(0, OnPropertyChanged_X));

        /// <summary>
        /// 偏移
        /// </summary>
        public static readonly DependencyProperty VXProperty = DependencyProperty.Register(nameof(VX), typeof(double), typeof(LadRulerH), new PropertyMetadata(0.0, OnPropertyChanged_VX));

        /// <summary>
        /// 显示长度
        /// </summary>
        public static readonly DependencyProperty VWProperty = DependencyProperty.Register(nameof(VW), typeof(int), typeof(LadRulerH), new PropertyMetadata(0, OnPropertyChanged_VW));

        /// <summary>
        /// 溢出宽度
        /// </summary>
        public static readonly DependencyProperty OverflowWidthProperty = DependencyProperty.Register(nameof(OverflowWidth), typeof(double), typeof(LadRulerH), new PropertyMetadata(0.0, OnPropertyChanged_OverflowWidth));

        /// <summary>
        /// 虚线高度
        /// </summary>
        public static readonly DependencyProperty DashGridHeightProperty = DependencyProperty.Register(nameof(DashGridHeight), typeof(double), typeof(LadRulerH), new PropertyMetadata(0.0, OnPropertyChanged_DashGridHeight));

        /// <summary>
        /// 软禁用
        /// </summary>
        public static readonly DependencyProperty IsSoftDisabledProperty = DependencyProperty.Register(nameof(IsSoftDisabled), typeof(bool), typeof(LadRulerH), new PropertyMetadata(false, OnPropertyChanged_IsSoftDisabled));

        /// <summary>
        /// 静态构造
        /// </summary>
        static LadRulerH()
        {
            // Static field initializers have already run when this body executes, so both brushes
            // exist here; freezing makes them unmodifiable so every ruler instance can share them
            // without change tracking.
            Brush_Dash.Freeze();
            Brush_Border.Freeze();
        }

        /// <summary>
        /// 内部面板
        /// </summary>
        private LadRulerHIn hin;

        /// <summary>
        /// 回路首尾标尺
        /// </summary>
        public LadRulerH()
        {
            // 组件
            this.hin = new LadRulerHIn(this);

            // 初始化绑定
            hin.ItemMouseDown += OnButtonMouseDown;
            hin.ItemMouseUp += OnButtonMouseUp;
            // Arranged fires after every inner layout pass; the margin is recomputed there because
            // it needs the first item's ActualWidth, which is only known after layout.
            hin.Arranged += OnInnerArranged;

            // 最终赋值
            this.Content = hin;
        }

        /// <summary>
        /// 提供器
        /// </summary>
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
        /// <summary>
        /// 提供器
        /// </summary>
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Routes to the virtual handler, which moves the Changed subscription from the old
            // provider to the new one, refills every slot starting at column X and reapplies the
            // scroll margin.
            if (d is LadRulerH) ((LadRulerH)d).OnItemProviderChanged(e);
        }
        /// <summary>
        /// 提供器
        /// </summary>
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            // 旧的变成
            if (e.OldValue is IMVirStackItemProvider)
                ((IMVirStackItemProvider)e.OldValue).Changed -= OnItemProviderItemsSourceChanged;

            // 新的变成
            if (e.NewValue is IMVirStackItemProvider)
                ((IMVirStackItemProvider)e.NewValue).Changed += OnItemProviderItemsSourceChanged;

            // 重置
            hin.Reset();

            // 更新边界
            UpdateInnerMargin();
        }

        /// <summary>
        /// 物品数组变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemProviderItemsSourceChanged(object sender, MVirStackEventArgs e)
        {
            // 重置
            hin.Reset();

            // 更新边界
            UpdateInnerMargin();
        }

        /// <summary>
        /// 顶端索引位置
        /// </summary>
        public int X
        {
            get
            {
                return (int)GetValue(XProperty);
            }
            set
            {
                SetValue(XProperty, value);
            }
        }
        /// <summary>
        /// 顶端索引位置
        /// </summary>
        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // X is the first visible column; the inner panel reloads only the slots that scroll
            // out instead of refilling all 32, then the fractional margin is reapplied.
            if (d is LadRulerH) ((LadRulerH)d).OnXChanged(e);
        }
        /// <summary>
        /// 顶端索引位置
        /// </summary>
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            // 移动内部
            hin.Move((int)e.OldValue, (int)e.NewValue);

            // Arrange
            UpdateInnerMargin();
        }

        /// <summary>
        /// 偏移
        /// </summary>
        public double VX
        {
            get
            {
                return (double)GetValue(VXProperty);
            }
            set
            {
                SetValue(VXProperty, value);
            }
        }
        /// <summary>
        /// 偏移
        /// </summary>
        private static void OnPropertyChanged_VX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // VX only changes the inner panel's margin; no slot content is reloaded.
            if (d is LadRulerH) ((LadRulerH)d).OnVXChanged(e);
        }
        /// <summary>
        /// 偏移
        /// </summary>
        protected virtual void OnVXChanged(DependencyPropertyChangedEventArgs e)
        {
            // 重新布置
            UpdateInnerMargin();
        }

        /// <summary>
        /// 显示长度
        /// </summary>
        public int VW
        {
            get
            {
                return (int)GetValue(VWProperty);
            }
            set
            {
                SetValue(VWProperty, value);
            }
        }
        /// <summary>
        /// 显示长度
        /// </summary>
        private static void OnPropertyChanged_VW(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change re-runs UpdateInnerMargin only; the slots and their contents are not
            // touched.
            if (d is LadRulerH) ((LadRulerH)d).OnVWChanged(e);
        }
        /// <summary>
        /// 显示长度
        /// </summary>
        protected virtual void OnVWChanged(DependencyPropertyChangedEventArgs e)
        {
            // 布置
            UpdateInnerMargin();
        }

        /// <summary>
        /// 溢出宽度
        /// </summary>
        public double OverflowWidth
        {
            get
            {
                return (double)GetValue(OverflowWidthProperty);
            }
            set
            {
                SetValue(OverflowWidthProperty, value);
            }
        }
        /// <summary>
        /// 溢出宽度
        /// </summary>
        private static void OnPropertyChanged_OverflowWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Re-runs UpdateInnerMargin only; the slot count stays at 32 whatever the width.
            if (d is LadRulerH) ((LadRulerH)d).OnOverflowWidthChanged(e);
        }
        /// <summary>
        /// 溢出宽度
        /// </summary>
        protected virtual void OnOverflowWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            // 布置
            UpdateInnerMargin();
        }

        /// <summary>
        /// 虚线网格高度
        /// </summary>
        public double DashGridHeight
        {
            get
            {
                return (double)GetValue(DashGridHeightProperty);
            }
            set
            {
                SetValue(DashGridHeightProperty, value);
            }
        }
        /// <summary>
        /// 虚线网格高度
        /// </summary>
        private static void OnPropertyChanged_DashGridHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The handler first widens Clip to ActualHeight plus the new DashGridHeight, so
            // separator lines hanging below the ruler are not cut off before the next size change,
            // and then resizes every line.
            if (d is LadRulerH) ((LadRulerH)d).OnDashGridHeightChanged(e);
        }
        /// <summary>
        /// 虚线网格高度
        /// </summary>
        protected virtual void OnDashGridHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            // 防止闪烁
            this.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight + DashGridHeight));

            // 更新
            hin?.UpdateDashGridHeight();
        }

        /// <summary>
        /// 软禁用
        /// </summary>
        public bool IsSoftDisabled
        {
            get
            {
                return (bool)GetValue(IsSoftDisabledProperty);
            }
            set
            {
                SetValue(IsSoftDisabledProperty, value);
            }
        }
        /// <summary>
        /// 软禁用
        /// </summary>
        private static void OnPropertyChanged_IsSoftDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Soft disabling zeroes the width that UpdateInnerMargin multiplies by VX, so the
            // fractional offset is dropped and the leftmost slot sits flush at x = 0.
            if (d is LadRulerH) ((LadRulerH)d).OnIsSoftDisabledChanged(e);
        }
        /// <summary>
        /// 软禁用
        /// </summary>
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            // 更新
            UpdateInnerMargin();
        }

        /// <summary>
        /// 测量
        /// </summary>
        public new void InvalidateMeasure()
        {
            // Hides rather than overrides the base method, so only calls made through a LadRulerH
            // reference also invalidate the inner panel; calls through a base-typed reference
            // reach just the base.
            base.InvalidateMeasure();
            hin?.InvalidateMeasure();
        }

        /// <summary>
        /// 排列
        /// </summary>
        public new void InvalidateArrange()
        {
            // Like InvalidateMeasure, this also re-arranges the inner panel, and that raises
            // Arranged, which reapplies the margin.
            base.InvalidateArrange();
            hin?.InvalidateArrange();
        }

        /// <summary>
        /// 内边界
        /// </summary>
        protected void UpdateInnerMargin()
        {
            // Without a provider the slots hold no data, so the margin is left unchanged.
            if (ItemProvider == null) return;
            LadRulerItem item = hin?.First;
            if (item == null) return;
            // VX is scaled by the rendered width of the leftmost slot, so VX counts item widths.
            double W = item.ActualWidth;
            if (IsSoftDisabled) W = 0.0;
            // Equal and opposite left and right margins slide the panel left without changing its
            // arranged width. For example, VX = 0.25 and W = 40 give Thickness(-10, 0, 10, 0),
            // hiding the first 10 pixels of slot si. Assigning an equal Thickness raises no
            // property change, so the Arranged to UpdateInnerMargin round trip settles.
            hin.Margin = new Thickness(- VX * W, 0, VX * W, 0);
        }

        /// <summary>
        /// 按键
        /// </summary>
        public event MouseButtonEventHandler ButtonMouseDown;
        /// <summary>
        /// 按键
        /// </summary>
        public event MouseButtonEventHandler ButtonMouseUp;
        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the args</param>
        private void OnButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            // 转发
            ButtonMouseDown?.Invoke(sender, e);
        }
        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the args</param>
        private void OnButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            // 转发
            ButtonMouseUp?.Invoke(sender, e);
        }

        /// <summary>
        /// inner已经更新
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the args</param>
        private void OnInnerArranged(object sender, EventArgs e)
        {
            UpdateInnerMargin();
        }

        /// <summary>
        /// 尺寸改变
        /// </summary>
        /// <param name="sizeInfo">the size info</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // 防止闪烁
            Size size = sizeInfo.NewSize;
            // Separator lines are arranged at y = the inner panel's ActualHeight, below the ruler,
            // so the clip reaches DashGridHeight past the new height; for example, a 24-high ruler
            // with DashGridHeight 300 clips to 324.
            size.Height += DashGridHeight;
            this.Clip = new RectangleGeometry(new Rect(size));

            // 更新
            InvalidateMeasure();
            // These call the hiding versions above, so the inner panel is also measured and
            // arranged for the new size.
            InvalidateArrange();
        }
    }

    /// <summary>
    /// 回路首尾标尺内部
    /// </summary>
    public class LadRulerHIn : Panel
    {
        // 父节点
        private LadRulerH parent;

        // 物项
        private List<LadRulerItem> items;
        /// <summary>
        /// lines[i] is the separator drawn at the right edge of items[i]; both lists hold 32
        /// entries in matching slots.
        /// </summary>
        private List<Line> lines;

        // 开始索引
        private int si;
        /// <summary>
        /// si is the ring slot shown leftmost and sx the column number it holds; Reset and Move
        /// keep sx equal to items[si].CoreX.
        /// </summary>
        private int sx;

        /// <summary>
        /// 回路首尾标尺内部
        /// </summary>

        public LadRulerHIn(LadRulerH _parent)
        {
            this.parent = _parent;
            this.items = new List<LadRulerItem>();
            this.lines = new List<Line>();
            si = 0;
            sx = 0;

            // 子项目初始化
            for (int i = 0; i < 32; i++)
            {
                // 控件
                LadRulerItem item = new LadRulerItem();
                // Lines ignore hit testing so they never take mouse input from the items. The 32
                // item and line pairs are created once, and afterwards only their contents are
                // reloaded.
                Line line = new Line()
                {
                    IsHitTestVisible = false,
                    StrokeThickness = 0.75,
                    SnapsToDevicePixels = true,
                };

                // 绑定事件
                item.MouseDown += OnItemMouseDown;
                item.MouseUp += OnItemMouseUp;

                // 添加内容
                items.Add(item);
                lines.Add(line);
                Children.Add(item);
                // Items and lines are interleaved in Children; ArrangeOverride positions them
                // through the two lists, not by child index.
                Children.Add(line);
            }

            // 重置
            Reset();
        }

        /// <summary>
        /// 第一个
        /// </summary>
        public LadRulerItem First
        {
            get
            {
                // Returns the item in slot si, the leftmost on screen, whose ActualWidth
                // UpdateInnerMargin uses.
                return items[si];
            }
        }

        /// <summary>
        /// 开始索引
        /// </summary>
        public int SI
        {
            get
            {
                return si;
            }
        }

        /// <summary>
        /// 开始索引
        /// </summary>
        public int SX
        {
            get
            {
                return sx;
            }
        }

        /// <summary>
        /// 虚线更新
        /// </summary>
        internal void UpdateDashGridHeight()
        {
            // 重新定位
            foreach (Line line in lines) line.X1 = line.X2 = line.Y1 = 0; foreach (Line line in lines) line.Y2 = parent.DashGridHeight;
            // Every separator becomes a vertical segment from (0,0) to (0, DashGridHeight); its
            // horizontal position comes from the arrange rectangle, not from X1 or X2.
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }


        /// <summary>
        /// 测量
        /// </summary>
        /// <param name="sz">size</param>
        protected override Size MeasureOverride(Size sz)
        {
            // 重新定置
            foreach (var item in items) item.Measure(sz);
            // Lines are measured at 32 by DashGridHeight regardless of the available size, while
            // items get the full available size.
            foreach (var line in lines) line.Measure(parent != null ? new Size(32d, parent.DashGridHeight) : sz);

            // 触发事件
            Measured?.Invoke(this, new EventArgs());

            // 返回
            return sz;
        }

        /// <summary>
        /// 排列覆盖
        /// </summary>
        /// <param name="sz">size</param>
        protected override Size ArrangeOverride(Size sz)
        {
            double x = 0;
            LadRulerItem item;
            Line line;
            // Slot si is laid out first at x = 0, so the ring reads left to right starting from
            // si.
            item = items[si];
            line = lines[si];
            item.Arrange(new Rect(x, 0, item.Width, item.Height));
            if (parent != null)
                line.Arrange(new Rect(x + item.Width, this.ActualHeight, item.Width, parent.DashGridHeight));
            x += item.Width;
            // Walks the slots after si and wraps at the end of the list; with si = 30 the order is
            // 30, 31, 0, 1, ..., 29.
            for (int d = si + 1; d != si; d ++)
            {
                // 选择
                if (d >= items.Count()) d = 0; // 回绕
                // Stops the walk when si is 0 and the index has wrapped back to it, because the
                // for-condition was checked before the wrap.
                if (d == si) break;

                // 取出
                item = items[d];
                line = lines[d];
                item.Arrange(new Rect(x, 0, item.Width, item.Height));
                if (parent != null)
                    line.Arrange(new Rect(x + item.Width, this.ActualHeight, item.Width, parent.DashGridHeight));
                // x accumulates each item's Width property, so spacing depends on items having an
                // explicit Width.
                x += item.Width;
            }

            // 触发事件
            Arranged?.Invoke(this, new EventArgs());

            // 返回
            return sz;
        }

        /// <summary>
        /// 重新绘制分割线
        /// </summary>
        protected void _RedrawLine(LadRulerItem item, Line line)
        {
            // 尾部
            if (parent?.ItemProvider == null) return;
            // Picks the separator style by comparing the item's column with the provider's column
            // count. With XCount = 10, column 9 gets the solid border line, columns 0 to 8 a 4-on,
            // 4-off dash, and columns 10 and beyond no stroke.
            if ((item.CoreX + 1) == parent.ItemProvider.XCount)
            {
                line.StrokeDashArray = null;
                line.Stroke = LadRulerH.Brush_Border;
            }
            else if (item.CoreX < parent.ItemProvider.XCount)
            {
                line.StrokeDashArray = new DoubleCollection() { 4.0, 4.0 };
                line.Stroke = LadRulerItem.VisualStyle.DashBrushDefault;
            }
            else
            {
                line.StrokeDashArray = null;
                // Columns past the end keep their slot but draw nothing, so the visible ruler ends
                // after the last column.
                line.Stroke = null;
            }
        }

        /// <summary>
        /// 设置内容
        /// </summary>
        protected void _SetCore(LadRulerItem item, object obj, int corex)
        {
            item.DataContext = obj;
            // CoreX is the absolute column shown; _RedrawLine and Move read it back, so it is set
            // before the line is redrawn. Every ruler item is a single cell on row 0.
            item.CoreX = corex;
            item.CoreY = 0;
            item.CoreSpan = 1;
        }
        
        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // 非空
            if (parent?.ItemProvider == null) return;

            // 重置
            si = 0;
            // Rebuilds the whole ring so that slot i holds column X + i and slot 0 is leftmost;
            // for example, X = 5 fills slots 0 to 31 with columns 5 to 36.
            sx = parent.X;
            for (int i = 0; i < items.Count(); i ++)
            {
                // Asks the provider for row 0 of each column; columns past the end are still
                // requested, and _RedrawLine hides their lines.
                object obj = parent.ItemProvider.GetItem(sx + i, 0);

                // 设置内容
                LadRulerItem item = items[i];
                Line line = lines[i];
                _SetCore(item, obj, sx + i);

                // 重绘
                _RedrawLine(item, line);
            }

            // 重绘
            InvalidateArrange();
        }

        /// <summary>
        /// 移动
        /// </summary>
        public void Move(int x0, int x1)
        {
            // 非空
            if (parent?.ItemProvider == null) return;

            // 去向前
            if (x1 < sx)
            {
                // Scrolling left: each step moves si back one slot with wraparound, decrements sx
                // and reloads that slot with the new first column, so only the slots that come
                // into view are refilled.
                while (x1 < sx)
                {
                    // 顺交换
                    si = (si <= 0) ? items.Count() - 1 : si - 1;

                    // 设置内容
                    object obj = parent.ItemProvider.GetItem(-- sx, 0);
                    LadRulerItem item = items[si];
                    Line line = lines[si];
                    _SetCore(item, obj, sx);

                    // 重绘
                    _RedrawLine(item, line);
                }
            }
            else if (x1 > sx)
            {
                // Scrolling right: p is the slot just before si, the rightmost on screen, and x2
                // is its column, which the newly loaded slots continue from.
                int p = (si <= 0) ? items.Count() - 1 : si - 1;
                int x2 = items[p].CoreX;
                // Each step reloads the leftmost slot si with column x2 + 1 and advances si, so
                // that slot becomes the new rightmost. For example, with si = 0 and sx = 0, moving
                // to 2 gives slot 0 column 32 and slot 1 column 33, leaving si = 2 and sx = 2. A
                // jump of more than 32 keeps cycling the ring until sx catches up.
                while (x1 > sx)
                {
                    // 设置内容
                    object obj = parent.ItemProvider.GetItem(++ x2, 0);
                    LadRulerItem item = items[si];
                    Line line = lines[si];
                    _SetCore(item, obj, x2);

                    // 重绘
                    p = si;
                    si = (si + 1 >= items.Count()) ? 0 : si + 1;
                    // sx is read back from the new leftmost slot rather than incremented, which
                    // keeps it equal to items[si].CoreX.
                    sx = items[si].CoreX;
                    _RedrawLine(item, line);
                }
            }

            // 重绘
            InvalidateArrange();
        }

        /// <summary>
        /// 按键
        /// </summary>
        public event MouseButtonEventHandler ItemMouseDown;
        /// <summary>
        /// 按键
        /// </summary>
        public event MouseButtonEventHandler ItemMouseUp;
        /// <summary>
        /// 测量
        /// </summary>
        public event EventHandler Measured;
        /// <summary>
        /// 排列
        /// </summary>
        public event EventHandler Arranged;

        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the args</param>
        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            // 转发
            ItemMouseDown?.Invoke(sender, e);
        }
        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the args</param>
        private void OnItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            // 转发
            ItemMouseUp?.Invoke(sender, e);
        }
    }
}
