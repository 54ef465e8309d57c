/*
 * Draws a tendency chart from the MTendencyBoxCore in Core. The chart is built from stacked
 * layers: a background, one pooled block view per block that falls inside LogicalViewport, a
 * key-point view, and a top canvas that hosts the hover elements. Logical coordinates map to
 * pixels inside Padding with the Y axis flipped, and GetPoint and GetLogicalPoint are inverses of
 * each other. Changes to Core, IsFull and the core's Dimension fit LogicalViewport to the data
 * while IsFreezed is raised. Unfreezing then triggers a single refresh of the block range, the
 * clip and the layers. Mouse movement snaps a marker onto the curve through Core.GetY.
 */
using Draverio.Common.UI.Tendencies;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A Grid without row or column definitions places every child in the same single cell, so the
    /// layers added in the constructor and in _ArrangeBlockRange all overlap and share the
    /// control's full size.
    /// </summary>
    public class MTendencyBox : Grid
    {
        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(MTendencyBoxCore), typeof(MTendencyBox),
        new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// The shared default for LinePens: eight pens with identical brush settings and a width of
        /// 1.5. Because this one array is the registered default, every MTendencyBox that never
        /// sets LinePens sees the same list instance.
        /// </summary>
        public static Pen[] G_PenList = new Pen[]
        {
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
            new Pen(new SolidColorBrush(new Color(){A = 0xFF, R = 0x24, G = 0x4A, B = 0x81}), 1.5),
        };

        public MTendencyBoxCore Core
        {
            get { return GetValue(CoreProperty) as MTendencyBoxCore; }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Static dependency-property callback. It forwards to the virtual instance handler so that
        /// subclasses can override the reaction.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnCoreChanged(e);
        }
        /// <summary>
        /// Swaps event subscriptions from the old core to the new one, including each existing
        /// block's Changed event, so that the box never listens to a core it no longer shows. It
        /// then binds the key points and, in full mode, refits the viewport.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Both checks use "is", so a null old or new value skips its branch; for example,
            // assigning the first core only subscribes.
            if (e.OldValue is MTendencyBoxCore)
            {
                MTendencyBoxCore old = e.OldValue as MTendencyBoxCore;
                old.PropertyChanged -= OnCorePropertyChanged;
                old.Changing -= OnCoreChanging;
                old.Changed -= OnCoreChanged;
                old.KeyPointsChanged -= OnKeyPointsChanged;
                foreach (MTendencyBlock blk in old.Blocks)
                    blk.Changed -= OnBlockChanged;
            }
            if (e.NewValue is MTendencyBoxCore)
            {
                MTendencyBoxCore newv = e.NewValue as MTendencyBoxCore;
                newv.PropertyChanged += OnCorePropertyChanged;
                newv.Changing += OnCoreChanging;
                newv.Changed += OnCoreChanged;
                newv.KeyPointsChanged += OnKeyPointsChanged;
                foreach (MTendencyBlock blk in newv.Blocks)
                    blk.Changed += OnBlockChanged;
            }
            // The viewport is set while frozen, so OnLogicalViewportChanged does nothing.
            // Restoring IsFreezed from true to false then fires OnIsFreezedChanged, which performs
            // the refresh once. If the box was already frozen, nothing is redrawn until the caller
            // unfreezes it.
            bool old_freeze = IsFreezed;
            IsFreezed = true;
            // When Core becomes null, neither the key-point items nor the viewport are touched
            // here.
            if (Core != null)
            {
                kpview.Items = Core.KeyPoints;
                if (IsFull)
                    LogicalViewport = Core.Dimension.ToRect();
            }
            IsFreezed = old_freeze;
        }

        public Rect LogicalViewport
        {
            get { return (Rect)GetValue(LogicalViewportProperty); }
            set { SetValue(LogicalViewportProperty, value); }
        }
        public static readonly DependencyProperty LogicalViewportProperty = DependencyProperty.Register("LogicalViewport",
        typeof(Rect), typeof(MTendencyBox), new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_LogicalViewport));
        private static void OnPropertyChanged_LogicalViewport(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnLogicalViewportChanged(e);
        }
        /// <summary>
        /// Any viewport change recomputes which blocks are visible, resets the clip and redraws the
        /// background and key points, unless IsFreezed is set.
        /// </summary>
        protected virtual void OnLogicalViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsFreezed)
            {
                InvalidateBlockRange();
                InvalidateInnerClip();
                back.InvalidateVisual();
                kpview.InvalidateVisual();
            }
        }

        public bool IsFull
        {
            get { return (bool)GetValue(IsFullProperty); }
            set { SetValue(IsFullProperty, value); }
        }
        public static readonly DependencyProperty IsFullProperty = DependencyProperty.Register("IsFull",
        typeof(bool), typeof(MTendencyBox), new PropertyMetadata(true, OnPropertyChanged_IsFull));
        private static void OnPropertyChanged_IsFull(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnIsFullChanged(e);
        }
        /// <summary>
        /// Switching IsFull on fits the viewport to Core.Dimension, using the same
        /// freeze-and-restore pattern as OnCoreChanged. Switching it off keeps the current viewport
        /// unchanged.
        /// </summary>
        protected virtual void OnIsFullChanged(DependencyPropertyChangedEventArgs e)
        {
            bool old = IsFreezed;
            IsFreezed = true;
            if (Core != null && IsFull)
                LogicalViewport = Core.Dimension.ToRect();
            IsFreezed = old;
        }

        /// <summary>
        /// While true, viewport changes are not rendered. The transition back to false is what
        /// performs the pending refresh.
        /// </summary>
        public bool IsFreezed
        {
            get { return (bool)GetValue(IsFreezedProperty); }
            set { SetValue(IsFreezedProperty, value); }
        }
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register("IsFreezed",
        typeof(bool), typeof(MTendencyBox), new PropertyMetadata(false, OnPropertyChanged_IsFreezed));
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnIsFreezedChanged(e);
        }
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsFreezed)
            {
                InvalidateBlockRange();
                InvalidateInnerClip();
                back.InvalidateVisual();
                kpview.InvalidateVisual();
            }
        }

        /// <summary>
        /// The plot area is the control's size minus these margins. The default is 80 on the left
        /// and 20 on the other sides.
        /// </summary>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding",
        typeof(Thickness), typeof(MTendencyBox), new PropertyMetadata(new Thickness(80, 20, 20, 20),
        OnPropertyChanged_Padding));
        private static void OnPropertyChanged_Padding(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnPaddingChanged(e);
        }
        protected virtual void OnPaddingChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public int HorizontalDivision
        {
            get { return (int)GetValue(HorizontalDivisionProperty); }
            set { SetValue(HorizontalDivisionProperty, value); }
        }
        public static readonly DependencyProperty HorizontalDivisionProperty = DependencyProperty.Register("HorizontalDivision",
        typeof(int), typeof(MTendencyBox), new PropertyMetadata(10, OnPropertyChanged_HorizontalDivision));
        private static void OnPropertyChanged_HorizontalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnHorizontalDivisionChanged(e);
        }
        protected virtual void OnHorizontalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public int VerticalDivision
        {
            get { return (int)GetValue(VerticalDivisionProperty); }
            set { SetValue(VerticalDivisionProperty, value); }
        }
        public static readonly DependencyProperty VerticalDivisionProperty = DependencyProperty.Register("VerticalDivision",
        typeof(int), typeof(MTendencyBox), new PropertyMetadata(10, OnPropertyChanged_VerticalDivision));
        private static void OnPropertyChanged_VerticalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnVerticalDivisionChanged(e);
        }
        protected virtual void OnVerticalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public int HorizontalFloatTail
        {
            get { return (int)GetValue(HorizontalFloatTailProperty); }
            set { SetValue(HorizontalFloatTailProperty, value); }
        }
        public static readonly DependencyProperty HorizontalFloatTailProperty = DependencyProperty.Register("HorizontalFloatTail",
        typeof(int), typeof(MTendencyBox), new PropertyMetadata(2, OnPropertyChanged_HorizontalFloatTail));
        private static void OnPropertyChanged_HorizontalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnHorizontalFloatTailChanged(e);
        }
        protected virtual void OnHorizontalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public int VerticalFloatTail
        {
            get { return (int)GetValue(VerticalFloatTailProperty); }
            set { SetValue(VerticalFloatTailProperty, value); }
        }
        public static readonly DependencyProperty VerticalFloatTailProperty = DependencyProperty.Register("VerticalFloatTail",
        typeof(int), typeof(MTendencyBox), new PropertyMetadata(2, OnPropertyChanged_VerticalFloatTail));
        private static void OnPropertyChanged_VerticalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnVerticalFloatTailChanged(e);
        }
        protected virtual void OnVerticalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Pens for drawing block lines. This control only stores them; reading them is left to the
        /// block views.
        /// </summary>
        public IList<Pen> LinePens
        {
            get { return GetValue(LinePensProperty) as IList<Pen>; }
            set { SetValue(LinePensProperty, value); }
        }
        public static readonly DependencyProperty LinePensProperty = DependencyProperty.Register("LinePens",
        typeof(IList<Pen>), typeof(MTendencyBox), new PropertyMetadata(G_PenList, OnPropertyChanged_LinePens));
        private static void OnPropertyChanged_LinePens(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnLinePensChanged(e);
        }
        protected virtual void OnLinePensChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public IMTendencyFlowing MouseFlowing
        {
            get { return GetValue(MouseFlowingProperty) as IMTendencyFlowing; }
            set { SetValue(MouseFlowingProperty, value); }
        }
        public static readonly DependencyProperty MouseFlowingProperty = DependencyProperty.Register("MouseFlowing",
        typeof(IMTendencyFlowing), typeof(MTendencyBox), new PropertyMetadata(null, OnPropertyChanged_MouseFlowing));
        private static void OnPropertyChanged_MouseFlowing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnMouseFlowingChanged(e);
        }
        /// <summary>
        /// A MouseFlowing value that is also a UIElement is moved onto the overlay canvas, so it is
        /// drawn above the chart. Values that are not UIElements are stored but never displayed.
        /// </summary>
        protected virtual void OnMouseFlowingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is UIElement)
                canvas.Children.Remove(e.OldValue as UIElement);
            if (e.NewValue is UIElement)
                canvas.Children.Add(e.NewValue as UIElement);
        }

        public IMTendencyPointMoving KeyPointMoving
        {
            get { return GetValue(KeyPointMovingProperty) as IMTendencyPointMoving; }
            set { SetValue(KeyPointMovingProperty, value); }
        }
        public static readonly DependencyProperty KeyPointMovingProperty = DependencyProperty.Register("KeyPointMoving",
        typeof(IMTendencyPointMoving), typeof(MTendencyBox), new PropertyMetadata(null, OnPropertyChanged_KeyPointMoving));
        private static void OnPropertyChanged_KeyPointMoving(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTendencyBox)
                (d as MTendencyBox).OnKeyPointMovingChanged(e);
        }
        /// <summary>
        /// Same hosting rule as MouseFlowing: the old element leaves the overlay canvas and the new
        /// element joins it.
        /// </summary>
        protected virtual void OnKeyPointMovingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is UIElement)
                canvas.Children.Remove(e.OldValue as UIElement);
            if (e.NewValue is UIElement)
                canvas.Children.Add(e.NewValue as UIElement);
        }

        /// <summary>
        /// The layers, the pool of block views reused across viewport changes, and the overlay
        /// canvas that holds the hover elements.
        /// </summary>
        private MTendencyBackground back;
        private List<MTendencyBlockView> blockviews;
        private MTendencyKeyPointView kpview;
        private Canvas canvas;

        /// <summary>
        /// Inclusive indexes into Core.Blocks of the first and last block that intersect
        /// LogicalViewport. They are recomputed by _MeasureBlockRange.
        /// </summary>
        private int startblock;
        private int endblock;
        /// <summary>
        /// Block views are not created here; _ArrangeBlockRange creates them on demand.
        /// </summary>
        public MTendencyBox()
            : base()
        {
            back = new MTendencyBackground();
            blockviews = new List<MTendencyBlockView>();
            kpview = new MTendencyKeyPointView();
            canvas = new Canvas();
            startblock = 0;
            endblock = 0;
            // The background keeps the default ZIndex of 0. Block views added later also get 0 but
            // come after it in Children, so they draw above it, below the key points (1) and the
            // overlay canvas (2).
            Panel.SetZIndex(kpview, 1);
            Panel.SetZIndex(canvas, 2);
            Children.Add(back);
            Children.Add(kpview);
            Children.Add(canvas);
        }

        /// <summary>
        /// 获得逻辑坐标在控件中的坐标
        /// </summary>
        public Point GetPoint(double lx, double ly)
        {
            // Example: an ActualWidth of 500 and an ActualHeight of 300 with Padding (80,20,20,20)
            // give a plot area of 400 by 260.
            double aw = ActualWidth;
            double ah = ActualHeight;
            aw -= this.Padding.Left;
            aw -= this.Padding.Right;
            ah -= this.Padding.Top;
            ah -= this.Padding.Bottom;
            // A plot area or viewport with no positive size yields the origin (0,0) instead of
            // dividing by zero or a negative span.
            if (aw <= 0 || ah <= 0)
                return new Point();
            if (LogicalViewport.Width <= 0)
                return new Point();
            if (LogicalViewport.Height <= 0)
                return new Point();
            double lx2 = lx - LogicalViewport.X;
            double ly2 = ly - LogicalViewport.Y;
            // Continuing the example with viewport (0,0,100,100), the logical point (50,25) gives
            // X = 80 + 50*400/100 = 280 and Y = 300 - (20 + 25*260/100) = 215. Y is measured up
            // from the bottom margin, so larger logical Y values appear higher on screen.
            return new Point(
                this.Padding.Left + lx2 * aw / LogicalViewport.Width,
                this.ActualHeight - (this.Padding.Bottom + ly2 * ah / LogicalViewport.Height));
        }
        /// <summary>
        /// 获得视图坐标在逻辑坐标中的坐标
        /// </summary>
        public Point GetLogicalPoint(double vx, double vy)
        {
            // This is the inverse of GetPoint, built from the same plot-area size, but it has no
            // guard against a zero or negative area.
            double aw = ActualWidth;
            double ah = ActualHeight;
            aw -= this.Padding.Left;
            aw -= this.Padding.Right;
            ah -= this.Padding.Top;
            ah -= this.Padding.Bottom;
            // With the same numbers, vx = 280 gives (280 - 80)*100/400 + 0 = 50.
            double lx = (vx - this.Padding.Left) * LogicalViewport.Width / aw + LogicalViewport.X;
            // The flip is undone here: vy = 215 gives (300 - 215 - 20)*100/260 = 25.
            double ly = (this.ActualHeight - vy - this.Padding.Bottom) * LogicalViewport.Height / ah + LogicalViewport.Y;
            return new Point(lx, ly);
        }
        /// <summary>
        /// 获得一个视图坐标是否在绘图区内
        /// </summary>
        public bool InsidePadding(Point vp)
        {
            // The edges count as inside, because each test is a strict comparison.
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
        /// <summary>
        /// 刷新块范围
        /// </summary>
        public void InvalidateBlockRange()
        {
            // Without a core, the block views keep whatever blocks they last held.
            if (Core == null)
                return;
            // Measure must run first, because arrange reads the startblock and endblock values
            // that it computes.
            _MeasureBlockRange();
            _ArrangeBlockRange();
        }
        protected void _MeasureBlockRange()
        {
            // Clamp each block index to the valid range, because the viewport can extend past the
            // data and an index outside Blocks would fail. If the core has no blocks, endblock
            // becomes -1, which is less than startblock, so _ArrangeBlockRange only clears the pooled views.
            startblock = Core.GetBlockIndexInside(LogicalViewport.Left);
            endblock = Core.GetBlockIndexInside(LogicalViewport.Right);
            startblock = Math.Max(startblock, 0);
            endblock = Math.Min(endblock, Core.Blocks.Count() - 1);
        }
        /// <summary>
        /// Assigns the visible blocks to pooled views in order and detaches the surplus views.
        /// Example: startblock 3, endblock 5 and two pooled views. One view is created, views 0 to
        /// 2 receive blocks 3 to 5, and any further views get a null Core.
        /// </summary>
        protected void _ArrangeBlockRange()
        {
            bool blknew = false;
            // An empty or inverted range detaches every view but keeps them in the pool and in
            // Children for later reuse.
            if (endblock < startblock)
            {
                foreach (MTendencyBlockView bv in blockviews)
                    bv.Core = null;
                return;
            }
            // The pool only grows; views are never removed from Children here.
            while (blockviews.Count() < endblock - startblock + 1)
            {
                MTendencyBlockView bv = new MTendencyBlockView();
                blockviews.Add(bv);
                this.Children.Add(bv);
                blknew = true;
            }
            // View i always shows block i + startblock, so scrolling shifts blocks across views
            // rather than moving views.
            for (int i = 0; i < endblock - startblock + 1; i++)
            {
                MTendencyBlockView bv = blockviews[i];
                MTendencyBlock oldbv = bv.Core;
                bv.Core = Core.Blocks[i + startblock];
                MTendencyBlock newbv = bv.Core;
                // A view that keeps the same block is refreshed directly through PathUpdatePen and
                // PathReset. Views that receive a different block get no such calls here.
                if (oldbv == newbv)
                {
                    bv.PathUpdatePen();
                    bv.PathReset();
                }
            }
            for (int i = endblock - startblock + 1; i < blockviews.Count(); i++)
                blockviews[i].Core = null;
            // Newly created views have no Clip yet, so the shared clip is rebuilt to cover them
            // too.
            if (blknew)
                InvalidateInnerClip();
        }

        /// <summary>
        /// 刷新内部可视区
        /// </summary>
        public void InvalidateInnerClip()
        {
            // The clip limits the key points and the blocks to the padded plot area, so curves
            // outside the viewport do not draw over the margins.
            double aw = ActualWidth;
            double ah = ActualHeight;
            aw -= this.Padding.Left;
            aw -= this.Padding.Right;
            ah -= this.Padding.Top;
            ah -= this.Padding.Bottom;
            // Clamping stops a control smaller than its padding from producing a Rect with a
            // negative size, which WPF rejects.
            aw = Math.Max(aw, 0);
            ah = Math.Max(ah, 0);
            // One geometry instance is shared by the key-point view and every block view.
            RectangleGeometry geo = new RectangleGeometry(new Rect(Padding.Left, Padding.Top, aw, ah));
            kpview.Clip = geo;
            foreach (MTendencyBlockView bv in blockviews)
                bv.Clip = geo;
        }

        /// <summary>
        /// Runs before the core restructures its blocks. It removes the handlers from the blocks
        /// about to be replaced, and OnCoreChanged re-adds them afterwards. Without this pairing, a
        /// surviving block would be subscribed twice, because C# events accept duplicate handlers.
        /// </summary>
        private void OnCoreChanging(object sender, MTendencyCoreEventArgs e)
        {
            if (!(sender is MTendencyBoxCore))
                return;
            MTendencyBoxCore core = sender as MTendencyBoxCore;
            switch (e.E)
            {
                case Enum_MTendencyCoreEvent.Reset:
                    foreach (MTendencyBlock blk in core.Blocks)
                        blk.Changed -= OnBlockChanged;
                    break;
                case Enum_MTendencyCoreEvent.Split:
                    if (e.I >= 0 && e.I < core.Blocks.Count())
                        core.Blocks[e.I].Changed -= OnBlockChanged;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs after the core restructures. It subscribes the blocks that now exist, mirroring
        /// what OnCoreChanging removed.
        /// </summary>
        private void OnCoreChanged(object sender, MTendencyCoreEventArgs e)
        {
            if (!(sender is MTendencyBoxCore))
                return;
            MTendencyBoxCore core = sender as MTendencyBoxCore;
            switch (e.E)
            {
                case Enum_MTendencyCoreEvent.Reset:
                    foreach (MTendencyBlock blk in core.Blocks)
                        blk.Changed += OnBlockChanged;
                    break;
                case Enum_MTendencyCoreEvent.Split:
                    if (e.I >= 0 && e.I < core.Blocks.Count())
                    {
                        core.Blocks[e.I].Changed += OnBlockChanged;
                        if (e.I + 1 < core.Blocks.Count())
                            core.Blocks[e.I + 1].Changed += OnBlockChanged;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only a change to Dimension matters here: in full mode, the viewport follows the data's
        /// extent.
        /// </summary>
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Dimension")
            {
                // Dispatcher.Invoke runs the update synchronously on the control's own thread, so
                // the core may raise the event from another thread without touching dependency
                // properties directly.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (Core != null)
                    {
                        if (IsFull)
                            LogicalViewport = Core.Dimension.ToRect();
                    }
                }));
            }
        }
        private void OnKeyPointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        { }
        private void OnBlockChanged(object sender, MTendencyBlockEventArgs e)
        { }
        /// <summary>
        /// The clip rectangle depends on ActualWidth and ActualHeight, so it must be rebuilt after
        /// every resize.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateInnerClip();
        }

        /// <summary>
        /// Converts the mouse position to logical X and replaces Y with the curve value Core.GetY
        /// at that X. It then maps the result back to pixels, so the markers sit on the curve
        /// rather than under the cursor.
        /// </summary>
        protected void IvMouse(MouseEventArgs e)
        {
            if (Core == null)
                return;
            // Nothing is computed when neither overlay is set.
            if (MouseFlowing != null || KeyPointMoving != null)
            {
                Point mp = e.GetPosition(this);
                Point lp = GetLogicalPoint(mp.X, mp.Y);
                lp.Y = Core.GetY(lp.X);
                mp = GetPoint(lp.X, lp.Y);
                // Visibility is decided from the snapped point, not the cursor, so a curve value
                // outside the viewport hides the markers even while the mouse is inside the plot
                // area.
                bool insidePadding = InsidePadding(mp);
                if (MouseFlowing != null)
                    MouseFlowing.Invoke(lp);
                // Invoke runs for any MouseFlowing value, but positioning and Layout apply only
                // when it is also a FrameworkElement.
                if (MouseFlowing is FrameworkElement)
                {
                    FrameworkElement fe = MouseFlowing as FrameworkElement;
                    bool rightSideShow = false;
                    bool topSideShow = false;
                    fe.Visibility = insidePadding ? Visibility.Visible : Visibility.Collapsed;
                    // The element normally extends right of the point and flips to the left when
                    // it would reach the control's edge. Example: with ActualWidth 500, an element
                    // 120 wide at X = 400 would end at 520, so Left becomes 280 and rightSideShow
                    // is false.
                    if (mp.X + fe.ActualWidth >= this.ActualWidth)
                    {
                        rightSideShow = false;
                        Canvas.SetLeft(fe, mp.X - fe.ActualWidth);
                    }
                    else
                    {
                        rightSideShow = true;
                        Canvas.SetLeft(fe, mp.X);
                    }
                    // Vertically it extends downward from the point and flips upward when its
                    // bottom would reach ActualHeight. topSideShow records which way it went.
                    if (mp.Y + fe.ActualHeight >= this.ActualHeight)
                    {
                        topSideShow = false;
                        Canvas.SetTop(fe, mp.Y - fe.ActualHeight);
                    }
                    else
                    {
                        topSideShow = true;
                        Canvas.SetTop(fe, mp.Y);
                    }
                    // Layout receives the chosen directions, so the element can arrange its
                    // content to match the side it ended up on.
                    MouseFlowing.Layout(rightSideShow, topSideShow);
                }
                if (KeyPointMoving is FrameworkElement)
                {
                    FrameworkElement fe = KeyPointMoving as FrameworkElement;
                    fe.Visibility = insidePadding ? Visibility.Visible : Visibility.Collapsed;
                    // The key-point marker is centred on the snapped point using its own measured
                    // size.
                    Canvas.SetLeft(fe, mp.X - fe.ActualWidth / 2);
                    Canvas.SetTop(fe, mp.Y - fe.ActualHeight / 2);
                }
            }
        }
        /// <summary>
        /// Entering positions the markers immediately, before any move event arrives.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            IvMouse(e);
        }
        /// <summary>
        /// Leaving hides both overlay elements without moving them. The next enter or move places
        /// them again.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (MouseFlowing is FrameworkElement)
            {
                FrameworkElement fe = MouseFlowing as FrameworkElement;
                fe.Visibility = Visibility.Collapsed;
            }
            if (KeyPointMoving is FrameworkElement)
            {
                FrameworkElement fe = KeyPointMoving as FrameworkElement;
                fe.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Every move repeats the full map, snap and placement sequence in IvMouse.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            IvMouse(e);
        }
    }
}
