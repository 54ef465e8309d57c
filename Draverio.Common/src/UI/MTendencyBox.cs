/*
 * A chart control built on a WPF Grid that stacks a background, one view per visible curve block,
 * a key-point layer and a Canvas for mouse overlays. When a core object is assigned, the control
 * subscribes to its events and its blocks' events, and while IsFull is set it fits LogicalViewport
 * to the core's data range. A viewport change works out which blocks fall inside the view, hands
 * them to a reusable pool of block views, and refreshes one clip rectangle that all those layers
 * share. GetPoint and GetLogicalPoint convert between logical coordinates and pixels, with Y
 * flipped and Padding as the inset. IsFreezed holds back these refreshes: callers save it, set it
 * to true, make their changes and restore it, so one refresh runs at the end.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Draverio.Common.UI.Tendencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    /// <summary>
    /// 趋势图形组件
    /// </summary>
    public class MTendencyBox : Grid
    {
        #region 声明

        /// <summary>
        /// 默认的线条画笔集
        /// </summary>
        public static Pen[] G_PenList = new Pen[]
        {
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5),
            new Pen(new SolidColorBrush(Color.FromArgb(255, 36, 74, 129)), 1.5)
        };

        /// <summary>
        /// 趋势图背景
        /// </summary>
        private readonly MTendencyBackground back;

        /// <summary>
        /// 趋势图曲线集合
        /// </summary>
        private readonly List<MTendencyBlockView> blockviews;

        /// <summary>
        /// 趋势图关键点集合
        /// </summary>
        private readonly MTendencyKeyPointView kpview;
        
        /// <summary>
        /// 容器
        /// </summary>
        private readonly Canvas canvas;

        #endregion

        #region 初始化

        /// <summary>
        /// 冻结默认画笔集
        /// </summary>
        static MTendencyBox()
        {
            // All eight pens and their brushes are frozen once, so this single static array can be
            // the shared default value of LinePens for every instance.
            foreach (Pen pen in G_PenList)
            {
                pen.Brush.Freeze();
                pen.Freeze();
            }
        }

        /// <summary>
        /// 构造一个趋势图
        /// </summary>
        public MTendencyBox()
        {
            // Children are created in a fixed order. startblock and endblock start at 0, so before
            // the first measure the range covers a single block.
            back = new MTendencyBackground();
            blockviews = new List<MTendencyBlockView>();
            kpview = new MTendencyKeyPointView();
            canvas = new Canvas();
            startblock = 0;
            endblock = 0;
            
            // In a Grid, children with equal ZIndex draw in the order they were added. The
            // background stays at 0, key points sit at 1 and the mouse-overlay canvas at 2. Block
            // views added later keep ZIndex 0 and follow the background in the list, so they draw
            // above it and below the key points.
            Panel.SetZIndex(kpview, 1);
            Panel.SetZIndex(canvas, 2);
            Children.Add(back);
            Children.Add(kpview);
            Children.Add(canvas);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 趋势图核心
        /// </summary>
        public MTendencyBoxCore Core
        {
            get { return (MTendencyBoxCore)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 趋势图核心
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(MTendencyBoxCore), typeof(MTendencyBox),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnCoreChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Holds the caller's freeze state so it can be put back after the viewport is
            // reassigned below.
            bool freezed;
            // The old core's events and each of its blocks' Changed events are detached first, so
            // a replaced core cannot keep calling into this control.
            if (e.OldValue is MTendencyBoxCore)
            {
                MTendencyBoxCore oldCore = (MTendencyBoxCore)e.OldValue;
                oldCore.PropertyChanged -= OnCorePropertyChanged;
                oldCore.Changing -= OnCoreChanging;
                oldCore.Changed -= OnCoreChanged;
                oldCore.KeyPointsChanged -= OnKeyPointsChanged;

                // The per-block handlers are removed along with the core handlers, because each
                // block keeps its own subscription list.
                foreach (MTendencyBlock block in oldCore.Blocks)
                {
                    block.Changed -= OnBlockChanged;
                }
            }
            // The new core gets the same five subscriptions. Its current blocks are attached here,
            // and later blocks are attached through the Changing and Changed handlers.
            if (e.NewValue is MTendencyBoxCore)
            {
                MTendencyBoxCore newCore = (MTendencyBoxCore)e.NewValue;
                newCore.PropertyChanged += OnCorePropertyChanged;
                newCore.Changing += OnCoreChanging;
                newCore.Changed += OnCoreChanged;
                newCore.KeyPointsChanged += OnKeyPointsChanged;

                foreach (MTendencyBlock block in newCore.Blocks)
                {
                    block.Changed += OnBlockChanged;
                }
            }
            // Freezing stops the LogicalViewport assignment from refreshing by itself. Restoring
            // to false afterwards changes IsFreezed from true to false, which runs one full
            // refresh in OnIsFreezedChanged. If the control was already frozen, nothing is
            // refreshed.
            freezed = IsFreezed;
            IsFreezed = true;
            if (Core != null)
            {
                // Key points are handed over whether or not IsFull is set. Only the viewport
                // depends on IsFull.
                this.kpview.Items = Core.KeyPoints;
                if (IsFull)
                {
                    LogicalViewport = Core.Dimension.ToRect();
                }
            }
            IsFreezed = freezed;
        }

        /// <summary>
        /// 坐标视野范围（矩形坐标，单位像素；左上角坐标、矩形宽度、矩形高度）
        /// </summary>
        public Rect LogicalViewport
        {
            get { return (Rect)GetValue(LogicalViewportProperty); }
            set { SetValue(LogicalViewportProperty, value); }
        }
        /// <summary>
        /// 坐标视野范围（矩形坐标，单位像素；左上角坐标、矩形宽度、矩形高度）
        /// </summary>
        public static readonly DependencyProperty LogicalViewportProperty =
            DependencyProperty.Register("LogicalViewport", typeof(Rect), typeof(MTendencyBox),
            new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_LogicalViewport));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_LogicalViewport(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnLogicalViewportChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnLogicalViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            // Refresh order: first choose and assign the visible blocks, which may add views, then
            // rebuild the shared clip, then redraw the background and key points.
            if (!IsFreezed)
            {
                InvalidateBlockRange();
                InvalidateInnerClip();
                back.InvalidateVisual();
                kpview.InvalidateVisual();
            }
        }

        /// <summary>
        /// 是否为最佳完整视野
        /// </summary>
        public bool IsFull
        {
            get { return (bool)GetValue(IsFullProperty); }
            set { SetValue(IsFullProperty, value); }
        }
        /// <summary>
        /// 是否为最佳完整视野
        /// 
        /// 若是，则一旦趋势图核心改变数据范围或本组件渲染尺寸改变，都会调整视野坐标范围
        /// 
        /// 若不是，则视野坐标始终不变（坐标原点会随着渲染尺寸改变而变化，但坐标比例不变）
        /// </summary>
        public static readonly DependencyProperty IsFullProperty =
            DependencyProperty.Register("IsFull", typeof(bool), typeof(MTendencyBox),
            new PropertyMetadata(true, OnPropertyChanged_IsFull));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_IsFull(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnIsFullChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnIsFullChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only turning IsFull on snaps the viewport to the core's range. Turning it off keeps
            // the current viewport as it is.
            bool freezed = IsFreezed;
            IsFreezed = true;
            if (Core != null && IsFull)
            {
                LogicalViewport = Core.Dimension.ToRect();
            }
            IsFreezed = freezed;
        }

        /// <summary>
        /// 冻结，冻结后，关于视野范围的属性将失去相应功能
        /// </summary>
        public bool IsFreezed
        {
            get { return (bool)GetValue(IsFreezedProperty); }
            set { SetValue(IsFreezedProperty, value); }
        }
        /// <summary>
        /// 冻结，冻结后，关于视野范围的属性将失去相应功能
        /// </summary>
        public static readonly DependencyProperty IsFreezedProperty =
            DependencyProperty.Register("IsFreezed", typeof(bool), typeof(MTendencyBox),
            new PropertyMetadata(false, OnPropertyChanged_IsFreezed));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnIsFreezedChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unfreezing runs the same full refresh as a viewport change, which applies everything
            // postponed while frozen. Freezing does nothing.
            if (!IsFreezed)
            {
                InvalidateBlockRange();
                InvalidateInnerClip();
                back.InvalidateVisual();
                kpview.InvalidateVisual();
            }
        }

        /// <summary>
        /// 边框填充距离（在绝大多数情况下都不建议高于0）
        /// </summary>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
        /// <summary>
        /// 边框填充距离（在绝大多数情况下都不建议高于0）
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(MTendencyBox),
            new PropertyMetadata(new Thickness(80, 20, 20, 20), OnPropertyChanged_Padding));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_Padding(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnPaddingChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnPaddingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 横向等分份数
        /// </summary>
        public int HorizontalDivision
        {
            get { return (int)GetValue(HorizontalDivisionProperty); }
            set { SetValue(HorizontalDivisionProperty, value); }
        }
        /// <summary>
        /// 横向等分份数
        /// </summary>
        public static readonly DependencyProperty HorizontalDivisionProperty =
            DependencyProperty.Register("HorizontalDivision", typeof(int), typeof(MTendencyBox),
            new PropertyMetadata(10, OnPropertyChanged_HorizontalDivision));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_HorizontalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnHorizontalDivisionChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnHorizontalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 纵向等分份数
        /// </summary>
        public int VerticalDivision
        {
            get { return (int)GetValue(VerticalDivisionProperty); }
            set { SetValue(VerticalDivisionProperty, value); }
        }
        /// <summary>
        /// 纵向等分份数
        /// </summary>
        public static readonly DependencyProperty VerticalDivisionProperty =
            DependencyProperty.Register("VerticalDivision", typeof(int), typeof(MTendencyBox),
            new PropertyMetadata(10, OnPropertyChanged_VerticalDivision));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_VerticalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnVerticalDivisionChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnVerticalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 横向浮动尾部
        /// </summary>
        public int HorizontalFloatTail
        {
            get { return (int)GetValue(HorizontalFloatTailProperty); }
            set { SetValue(HorizontalFloatTailProperty, value); }
        }
        /// <summary>
        /// 横向浮动尾部
        /// </summary>
        public static readonly DependencyProperty HorizontalFloatTailProperty =
            DependencyProperty.Register("HorizontalFloatTail", typeof(int), typeof(MTendencyBox),
            new PropertyMetadata(2, OnPropertyChanged_HorizontalFloatTail));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_HorizontalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnHorizontalFloatTailChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnHorizontalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 纵向浮动尾部
        /// </summary>
        public int VerticalFloatTail
        {
            get { return (int)GetValue(VerticalFloatTailProperty); }
            set { SetValue(VerticalFloatTailProperty, value); }
        }
        /// <summary>
        /// 纵向浮动尾部
        /// </summary>
        public static readonly DependencyProperty VerticalFloatTailProperty =
            DependencyProperty.Register("VerticalFloatTail", typeof(int), typeof(MTendencyBox),
            new PropertyMetadata(2, OnPropertyChanged_VerticalFloatTail));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_VerticalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnVerticalFloatTailChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnVerticalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        
        /// <summary>
        /// 线条的画笔集
        /// </summary>
        public IList<Pen> LinePens
        {
            get { return (IList<Pen>)GetValue(LinePensProperty); }
            set { SetValue(LinePensProperty, value); }
        }
        /// <summary>
        /// 线条的画笔集
        /// </summary>
        public static readonly DependencyProperty LinePensProperty =
            DependencyProperty.Register("LinePens", typeof(IList<Pen>), typeof(MTendencyBox),
            new PropertyMetadata(G_PenList, OnPropertyChanged_LinePens));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_LinePens(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnLinePensChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnLinePensChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 鼠标移动时，实现的可视化行为
        /// </summary>
        public IMTendencyFlowing MouseFlowing
        {
            get { return (IMTendencyFlowing)GetValue(MouseFlowingProperty); }
            set { SetValue(MouseFlowingProperty, value); }
        }
        /// <summary>
        /// 鼠标移动时，实现的可视化行为
        /// </summary>
        public static readonly DependencyProperty MouseFlowingProperty =
            DependencyProperty.Register("MouseFlowing", typeof(IMTendencyFlowing), typeof(MTendencyBox),
            new PropertyMetadata(null, OnPropertyChanged_MouseFlowing));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_MouseFlowing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnMouseFlowingChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnMouseFlowingChanged(DependencyPropertyChangedEventArgs e)
        {
            // An overlay is placed on the canvas only if it is also a UIElement. The old overlay
            // is removed before the new one is added, so only one MouseFlowing element stays on
            // the canvas.
            if (e.OldValue is UIElement)
                canvas.Children.Remove((UIElement)(e.OldValue));
            if (e.NewValue is UIElement)
                canvas.Children.Add((UIElement)(e.NewValue));
        }
        
        /// <summary>
        /// 鼠标可选择关键点时，实现的可视化行为
        /// </summary>
        public IMTendencyPointMoving KeyPointMoving
        {
            get { return (IMTendencyPointMoving)GetValue(KeyPointMovingProperty); }
            set { SetValue(KeyPointMovingProperty, value); }
        }
        /// <summary>
        /// 鼠标可选择关键点时，实现的可视化行为
        /// </summary>
        public static readonly DependencyProperty KeyPointMovingProperty =
            DependencyProperty.Register("KeyPointMoving", typeof(IMTendencyPointMoving), typeof(MTendencyBox),
            new PropertyMetadata(null, OnPropertyChanged_KeyPointMoving));
        /// <summary>
        /// 属性变更事件
        /// </summary>
        private static void OnPropertyChanged_KeyPointMoving(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnKeyPointMovingChanged(e);
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        protected virtual void OnKeyPointMovingChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same swap as for MouseFlowing. Both overlays share the one canvas at ZIndex 2.
            if (e.OldValue is UIElement)
                canvas.Children.Remove((UIElement)(e.OldValue));
            if (e.NewValue is UIElement)
                canvas.Children.Add((UIElement)(e.NewValue));
        }

        #endregion

        #region 行为

        /// <summary>
        /// 获得逻辑坐标相应的显示位置
        /// </summary>
        /// <param name="lx">x</param>
        /// <param name="ly">y</param>
        /// <returns>相应在显示区域上的位置</returns>
        public Point GetPoint(double lx, double ly)
        {
            // Maps logical (lx, ly) to pixels inside the padded plot area. Example: a 500x300
            // control with padding 80,20,20,20 leaves a 400x260 plot. With viewport (0,0,100,100),
            // lx=50 gives vx = 80 + 50*400/100 = 280, and ly=25 gives vy = 300 - (20 + 25*260/100)
            // = 215.
            double _width = ActualWidth;
            double _height = ActualHeight;
            _width -= Padding.Left;
            _width -= Padding.Right;
            _height -= Padding.Top;
            _height -= Padding.Bottom;
            // A plot area of zero or negative size, or an empty viewport, returns (0,0) instead of
            // dividing by zero.
            if (_width <= 0 || _height <= 0)
                return new Point();
            if (LogicalViewport.Width <= 0)
                return new Point();
            if (LogicalViewport.Height <= 0)
                return new Point();
            double _x = lx - LogicalViewport.X;
            double _y = ly - LogicalViewport.Y;
            double _vx = Padding.Left + _x * _width / LogicalViewport.Width;
            // Logical Y grows upward and pixel Y grows downward, so the distance is measured up
            // from the bottom padding edge. Viewport Y maps to ActualHeight - Padding.Bottom.
            double _vy = ActualHeight - (Padding.Bottom + _y * _height / LogicalViewport.Height);
            return new Point(_vx, _vy);
        }

        /// <summary>
        /// 获得显示位置相应的逻辑坐标
        /// </summary>
        /// <param name="vx">界面坐标x</param>
        /// <param name="vy">界面坐标y</param>
        /// <returns>相应的逻辑坐标</returns>
        public Point GetLogicalPoint(double vx, double vy)
        {
            // This is the inverse of GetPoint. With the same numbers, (280,215) gives x =
            // (280-80)*100/400 + 0 = 50 and y = ((300-215)-20)*100/260 = 25. Unlike GetPoint it
            // has no size checks, so a plot area with zero width or height makes the double
            // division return infinity or NaN.
            double _width = ActualWidth;
            double _height = ActualHeight;
            _width -= Padding.Left;
            _width -= Padding.Right;
            _height -= Padding.Top;
            _height -= Padding.Bottom;
            double _x = (vx - Padding.Left) * LogicalViewport.Width / _width + LogicalViewport.X;
            double _y = ((ActualHeight - vy) - Padding.Bottom) * LogicalViewport.Height / _height + LogicalViewport.Y;
            return new Point(_x, _y);
        }

        /// <summary>
        /// 判断一个点是否在绘图区域
        /// </summary>
        /// <param name="vp">界面坐标</param>
        /// <returns>判断结果</returns>
        public bool InsidePadding(Point vp)
        {
            // The bounds are inclusive, so a point exactly on a padding edge counts as inside.
            if (vp.X < Padding.Left)
                return false;
            if (vp.X > ActualWidth - Padding.Right)
                return false;
            if (vp.Y < Padding.Top)
                return false;
            if (vp.Y > ActualHeight - Padding.Bottom)
                return false;
            return true;
        }

        #endregion

        #region 渲染
        

        #region 曲线部分

        /// <summary>
        /// 曲线显示起点
        /// </summary>
        private int startblock;

        /// <summary>
        /// 曲线显示终点
        /// </summary>
        private int endblock;

        /// <summary>
        /// 刷新曲线显示范围相应产生的资源
        /// </summary>
        public void InvalidateBlockRange()
        {
            // Without a core the block views keep whatever blocks they held last. Measure must run
            // before arrange, because arrange reads the range that measure writes.
            if (Core == null)
                return;
            _MeasureBlockRange();
            _ArrangeBlockRange();
        }

        /// <summary>
        /// 移动曲线显示范围
        /// </summary>
        protected void _MeasureBlockRange()
        {
            // Both viewport edges are turned into block indices by the core, then clamped to [0,
            // Count-1]. With no blocks, endblock becomes -1, which is below startblock 0, and
            // arrange treats that as nothing to show.
            startblock = Core.GetBlockIndexInside(LogicalViewport.Left);
            endblock = Core.GetBlockIndexInside(LogicalViewport.Right);
            startblock = Math.Max(startblock, 0);
            endblock = Math.Min(endblock, Core.Blocks.Count() - 1);
        }

        /// <summary>
        /// 刷新曲线显示资源
        /// </summary>
        protected void _ArrangeBlockRange()
        {
            // Block views form a pool. It grows to the size of the visible range and never
            // shrinks, and spare views are only emptied. Example: startblock=3 and endblock=5 need
            // 3 views. View 0 gets block 3, view 1 block 4, view 2 block 5, and any further views
            // get a null Core.
            bool added = false;
            // An empty range empties every pooled view, so no stale curve stays on screen.
            if (endblock < startblock)
            {
                foreach (MTendencyBlockView _view in blockviews)
                {
                    _view.Core = null;
                }
                return;
            }
            while (blockviews.Count() < endblock - startblock + 1)
            {
                MTendencyBlockView view = new MTendencyBlockView();
                blockviews.Add(view);
                // New views join the Grid at the end of its children, so they draw above the
                // background and below the higher-ZIndex layers.
                Children.Add(view);
                added = true;
            }
            for (int i = 0; i < endblock - startblock + 1; i++)
            {
                MTendencyBlockView view = blockviews[i];
                MTendencyBlock oldBlock = view.Core;
                view.Core = Core.Blocks[i + startblock];
                MTendencyBlock newBlock = view.Core;
                // Only a view that keeps the same block is told here to reload its pen and rebuild
                // its path. A view given a different block gets no explicit refresh call from this
                // loop.
                if (oldBlock == newBlock)
                {
                    view.PathUpdatePen();
                    view.PathReset();
                }
            }
            for (int i = endblock - startblock + 1; i < blockviews.Count(); i++)
            {
                blockviews[i].Core = null;
            }
            // Newly created views have no clip yet, so the shared clip is rebuilt to reach them as
            // well.
            if (added)
            {
                InvalidateInnerClip();
            }
        }

        #endregion

        /// <summary>
        /// 刷新内部剪切区域
        /// </summary>
        public void InvalidateInnerClip()
        {
            // One RectangleGeometry covering the padded plot area is shared by the key-point layer
            // and every block view. The background is not clipped. Width and height are clamped at
            // 0 because a Rect with a negative size throws. The clip picks up a new Padding only
            // when this method runs again.
            double _width = ActualWidth;
            double _height = ActualHeight;
            _width -= Padding.Left;
            _width -= Padding.Right;
            _height -= Padding.Top;
            _height -= Padding.Bottom;
            _width = Math.Max(_width, 0);
            _height = Math.Max(_height, 0);
            RectangleGeometry _clip = new RectangleGeometry(new Rect(Padding.Left, Padding.Top, _width, _height));
            kpview.Clip = _clip;
            foreach (MTendencyBlockView view in this.blockviews)
            {
                view.Clip = _clip;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Runs before the core changes its block list. A Reset detaches from every current block,
        /// because the list is about to be replaced. A Split detaches only from block I, which
        /// OnCoreChanged attaches again. Together the two handlers keep exactly one subscription
        /// per block instead of piling up duplicates.
        /// </summary>
        private void OnCoreChanging(object sender, MTendencyCoreEventArgs e)
        {
            if (!(sender is MTendencyBoxCore))
                return;
            MTendencyBoxCore core = (MTendencyBoxCore)sender;
            switch (e.E)
            {
                case Enum_MTendencyCoreEvent.Reset:
                    foreach (MTendencyBlock block in core.Blocks)
                    {
                        block.Changed -= OnBlockChanged;
                    }
                    return;
                case Enum_MTendencyCoreEvent.Split:
                    break;
                default:
                    return;
            }
            if (e.I >= 0 && e.I < core.Blocks.Count())
            {
                core.Blocks[e.I].Changed -= OnBlockChanged;
            }
        }
        private void OnCoreChanged(object sender, MTendencyCoreEventArgs e)
        {
            if (!(sender is MTendencyBoxCore))
                return;
            MTendencyBoxCore core = (MTendencyBoxCore)sender;
            switch (e.E)
            {
                case Enum_MTendencyCoreEvent.Reset:
                    foreach (MTendencyBlock block in core.Blocks)
                    {
                        block.Changed += OnBlockChanged;
                    }
                    break;
                case Enum_MTendencyCoreEvent.Split:
                    if (e.I >= 0 && e.I < core.Blocks.Count())
                    {
                        core.Blocks[e.I].Changed += OnBlockChanged;
                        if (e.I + 1 < core.Blocks.Count())
                        {
                            core.Blocks[e.I + 1].Changed += OnBlockChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Dimension matters here, and only while IsFull is set.
            // Dispatcher.Invoke runs the update on this control's thread and blocks the caller
            // until it is done, so the core can raise the event from any thread. The viewport is
            // set without freezing, so it refreshes at once unless the control is already frozen.
            if (e.PropertyName == "Dimension")
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    if (Core != null && IsFull)
                    {
                        LogicalViewport = Core.Dimension.ToRect();
                    }
                }));
            }
        }
        private void OnKeyPointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
        private void OnBlockChanged(object sender, MTendencyBlockEventArgs e)
        {
        }

        /// <summary>
        /// 渲染范围变更事件响应
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // A size change only rebuilds the clip rectangle. Blocks, background and key points
            // are not invalidated by this method.
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateInnerClip();
        }

        /// <summary>
        /// 鼠标移动一次
        /// </summary>
        protected void IvMouse(System.Windows.Input.MouseEventArgs e)
        {
            // Nothing happens without a core or when neither overlay is set.
            if (Core == null)
                return;
            if (MouseFlowing != null || KeyPointMoving != null)
            {
                // The cursor is converted to a logical point, its Y is replaced with the core's
                // curve value at that X, and the result is converted back to pixels. The overlays
                // therefore snap onto the curve at the cursor's X instead of following the
                // cursor's height. The inside test uses this snapped point, so an overlay hides
                // when the curve value lies outside the plot area.
                Point _mousePosition = e.GetPosition(this);
                Point _point = GetLogicalPoint(_mousePosition.X, _mousePosition.Y);
                _point.Y = Core.GetY(_point.X);
                _mousePosition = GetPoint(_point.X, _point.Y);
                bool _is_inside = InsidePadding(_mousePosition);
                // Invoke receives the logical point whether or not the overlay is a visual
                // element. Positioning and Layout apply only to overlays that are
                // FrameworkElements.
                if (MouseFlowing != null)
                    MouseFlowing.Invoke(_point);
                if (MouseFlowing is FrameworkElement)
                {
                    FrameworkElement _fe = (FrameworkElement)MouseFlowing;
                    bool _direction_ll = false;
                    bool _direction_tb = false;
                    _fe.Visibility = (_is_inside ? Visibility.Visible : Visibility.Collapsed);
                    // The overlay flips to the left of the point if it would reach the right edge.
                    // Example: with ActualWidth 500, an overlay 120 wide and point X 420, 540 >=
                    // 500, so Left becomes 300 and the left/right flag is false. Otherwise it sits
                    // to the right with the flag true.
                    if (_mousePosition.X + _fe.ActualWidth >= this.ActualWidth)
                    {
                        _direction_ll = false;
                        Canvas.SetLeft(_fe, _mousePosition.X - _fe.ActualWidth);
                    }
                    else
                    {
                        _direction_ll = true;
                        Canvas.SetLeft(_fe, _mousePosition.X);
                    }
                    // The same flip applies vertically: above the point when it would reach the
                    // bottom edge (flag false), otherwise below (flag true).
                    if (_mousePosition.Y + _fe.ActualHeight >= this.ActualHeight)
                    {
                        _direction_tb = false;
                        Canvas.SetTop(_fe, _mousePosition.Y - _fe.ActualHeight);
                    }
                    else
                    {
                        _direction_tb = true;
                        Canvas.SetTop(_fe, _mousePosition.Y);
                    }
                    // The two direction flags tell the overlay which way it extends from the
                    // point, so it can arrange its own content to match.
                    MouseFlowing.Layout(_direction_ll, _direction_tb);
                }
                if (KeyPointMoving is FrameworkElement)
                {
                    FrameworkElement _fe = (FrameworkElement)KeyPointMoving;
                    _fe.Visibility = (_is_inside ? Visibility.Visible : Visibility.Collapsed);
                    // The key-point marker is centred on the snapped curve point by moving it back
                    // half of its rendered size.
                    Canvas.SetLeft(_fe, _mousePosition.X - _fe.ActualWidth / 2);
                    Canvas.SetTop(_fe, _mousePosition.Y - _fe.ActualHeight / 2);
                }
            }
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The overlays are positioned as soon as the pointer enters, so they appear before the
            // first move event.
            IvMouse(e);
        }
        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving only hides the overlays. Their positions and visibility are set again on the
            // next enter or move.
            if (MouseFlowing is FrameworkElement)
            {
                ((FrameworkElement)MouseFlowing).Visibility = Visibility.Collapsed;
            }
            if (KeyPointMoving is FrameworkElement)
            {
                ((FrameworkElement)KeyPointMoving).Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            // Every pointer move re-samples the curve and repositions the overlays.
            base.OnMouseMove(e);
            IvMouse(e);
        }
        #endregion
    }
}
