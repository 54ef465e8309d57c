/*
 * Shows a scrollable two-dimensional grid of cells whose data come from an IMVirStackItemProvider.
 * Only a window of cells is created, starting at column X and row Y and sized W by H, and the
 * inner panels are shifted by the fractions VX and VY of a cell so scrolling looks smooth. A
 * provider change or a size change goes through Reset and Resize, which set W and H and clamp the
 * position. Each measure of the main panel UI_In then reads the visible counts VW and VH, resyncs
 * both scroll bars and applies the padding shift to UI_In and every attached panel. Scroll bar
 * changes set X and VX directly, while the mouse wheel, ScrollIntoView, ScrollCenter and follow
 * mode produce a Navigate request or Anim distance that a 10 ms dispatcher timer, running only
 * while the control is visible, turns into stepwise changes of X, Y, VX and VY; the private flags
 * isviewportchanging and isscrollchanging are shared by all these paths so a bar update and a
 * viewport update never trigger each other.
 */
namespace Draverio.Common.UI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Dynamic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Threading;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls;

    using Draverio.Common;
    using Draverio.Common.UI.VirStacks;

    /// <summary>
    /// VirStack 的摘要说明
    /// VirStack 是一种二维的垂直或水平的流布局面板
    /// 其特点如下描述：
    /// * 数据来源是一个无限延伸的虚拟数组
    /// * 展现区域只有设定大小的区域称为可视区域
    /// * 外观展现可以流布局设计以及控件化
    /// * 可视区域会是视口Viewport
    /// </summary>
    public partial class MVirStack : UserControl
    {

        /// <summary>
        /// 基础成员变量与成员
        /// </summary>

        #region TimerManager

        private DispatcherTimer timer;

        /// <summary>
        /// Alternates between 0 and 1 on each timer tick that is not blocked by a lock. At 0,
        /// OnTimer plans Anim from Navigate and sets it to 1; at 1, it applies one animation step
        /// and follow-mode update and sets it back to 0. Each phase therefore runs at most every
        /// second tick.
        /// </summary>
        private int timertick = 0;

        #endregion


        #region AttachScrollState

        /// <summary>
        /// 关联的MVirStackIn集合。如果不存在则为空。
        /// 注意，这个数组为MVirStackIn集合，而非MVirStackAttached集合，
        /// 详情请查阅MVirStackIn.AttachedIndex。
        /// </summary>
        private ObservableCollection<MVirStackIn> attachedinners;

        #endregion

        #region ScrollState

        /// <summary>
        /// 视口是否正在改变
        /// </summary>
        private bool isviewportchanging = false;

        /// <summary>
        /// 滚动条是否正在改变
        /// </summary>
        private bool isscrollchanging = false;

        /// <summary>
        /// 滚动条是否改变
        /// </summary>
        private bool isscrollchanged = false;

        #endregion

        #region ResizeState

        /// <summary>
        /// 是否正在Reseting异步事件中
        /// </summary>
        private bool isreseting = false;

        /// <summary>
        /// 是否正在Resizing中
        /// </summary>
        private bool isresizing = false;

        #endregion


        #region AutoHideScrollbars

        /// <summary>
        /// Set by UpdateVerticalScroll or UpdateHorizontalScroll when a bar's visibility flips.
        /// UpdateGridFromScroll reads and clears it, and it schedules one remeasure of GD_Out for
        /// each time it finds the flag set.
        /// </summary>
        private bool hasscrollvisibilitychanged;

        /// <summary>
        /// Counts timer ticks in the current flicker window. OnTimer resets it to 0 together with
        /// scrollvischange_total after 10 ticks.
        /// </summary>
        private int scrollvischange_time;

        /// <summary>
        /// Number of scroll bar visibility flips, counting both bars, seen since the window
        /// started. OnTimer collapses both bars when this reaches 3 within the window.
        /// </summary>
        private int scrollvischange_total;

        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public MVirStack()
        {
            // initial
            InitializeComponent();

            // Create InnerLayout
            InnerLayoutContext = new MVirStackInnerLayoutContext();

            // Create AttachedCollection
            AttachedCollection = new ObservableCollection<MVirStackAttached>();

            // bind the has visiability
            var v_IsHorizontalScrollVisible = new Binding("IsVisible")
            {
                Source = SB_H,
                Mode = BindingMode.OneWay,
            };
            // Setting AttachedCollection above has already run ResetAttached, whose final Reset
            // returns at once because no provider is set yet. IsHorizontalScrollVisible then
            // follows SB_H.IsVisible one way. IsVisible is true only while the element and its
            // ancestors are actually shown, so this property can be false even when
            // SB_H.Visibility is Visible, for example while this control is hidden.
            BindingOperations.SetBinding(this, IsHorizontalScrollVisibleProperty, v_IsHorizontalScrollVisible);
            var v_IsVerticalScrollVisible = new Binding("IsVisible")
            {
                Source = SB_V,
                Mode = BindingMode.OneWay,
            };
            // The same one-way binding for the vertical bar. Each change reaches
            // OnIsVerticalScrollVisibleChanged and raises IsVerticalScrollVisibleChanged.
            BindingOperations.SetBinding(this, IsVerticalScrollVisibleProperty, v_IsVerticalScrollVisible);

            // mark attributes
            WPFExtends.HighestOptimize(this, true);
        }



        /// <summary>
        /// 公共属性
        /// </summary>

        #region StackSources

        public static readonly DependencyProperty ItemProviderProperty =
            DependencyProperty.Register(nameof(ItemProvider), typeof(IMVirStackItemProvider), typeof(MVirStack),
            new PropertyMetadata(null, OnPropertyChanged_ItemProvider));
        /// <summary>
        /// Source of cell counts, cell sizes and content-change notifications. When it also
        /// implements IMVirStackActualSizer, scroll bar values and wheel distances are computed in
        /// pixels instead of in cells.
        /// </summary>
        public IMVirStackItemProvider ItemProvider
        {
            get => (IMVirStackItemProvider)GetValue(ItemProviderProperty);
            set => SetValue(ItemProviderProperty, value);
        }
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnItemProviderChanged(e);
            }
        }
        /// <summary>
        /// The Changed subscription moves from the old provider to the new one, so content changes
        /// call Resize only for the current provider. Reset then returns unbound X and Y to 0 and
        /// resizes. Setting null unsubscribes, and Reset returns at once, leaving the current
        /// position and panels as they are.
        /// </summary>
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IMVirStackItemProvider v_OldValue)
            {
                v_OldValue.Changed -= OnItemProviderContentChanged;
            }
            if (e.NewValue is IMVirStackItemProvider v_NewValue)
            {
                v_NewValue.Changed += OnItemProviderContentChanged;
            }
            Reset();
        }

        #endregion


        #region Viewport

        /// <summary>
        /// Index of the first logical column of the created window. The indexer, HitLogic,
        /// ScrollIntoView and the navigation planning all measure cells relative to it.
        /// </summary>
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register(nameof(X), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_X));
        public int X
        {
            get => (int)GetValue(XProperty);
            set => SetValue(XProperty, value);
        }
        /// <summary>
        /// XChanged is raised after OnXChanged. When no lock was held, subscribers therefore see
        /// SB_H already moved to the new position.
        /// </summary>
        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnXChanged(e);
                v_Ins.XChanged?.Invoke(v_Ins, e);
            }
        }
        /// <summary>
        /// Raised after every change of the first visible column, also while the scroll bar moves it.
        /// </summary>
        public event DependencyPropertyChangedEventHandler XChanged;
        /// <summary>
        /// Does nothing without a provider. While either lock is held, which is the case when a
        /// scroll bar handler, the timer or another bar sync is writing X, SB_H is left alone so
        /// the bar and X do not feed back into each other. OnXChanged never updates the padding;
        /// that happens through VX changes or explicit UpdatePadding calls.
        /// </summary>
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                return;
            }
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Left = v_Actual.GetLeft(X);
                double v_Width = v_Actual.GetWidth(X);
                double v_RangeW = (v_Actual.ExtendWidth - this.GD_In.ActualWidth);
                v_RangeW = Math.Max(v_RangeW, 1);
                // With an actual sizer the bar value is the pixel offset, left edge plus the VX
                // fraction of the first cell, over the scrollable range (clamped to at least 1).
                SB_H.Value = (v_Left + VX * v_Width) / v_RangeW;
            }
            else
            {
                // GetHiddenWidth never returns 0, so the division is defined. With 100 columns and
                // VW 8 it returns 93, and X 30 with VX 0.5 gives a bar value of 30.5 / 93, about
                // 0.328.
                int v_RangeX = GetHiddenWidth();
                // The logical bar value is (X + VX) over the number of possible first columns.
                SB_H.Value = (X + VX) / v_RangeX;
            }

            // unlock
            isviewportchanging = false;
        }

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register(nameof(Y), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_Y));
        public int Y
        {
            get => (int)GetValue(YProperty);
            set => SetValue(YProperty, value);
        }
        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnYChanged(e);
                v_Ins.YChanged?.Invoke(v_Ins, e);
            }
        }
        /// <summary>
        /// Raised after every change of the first visible row, also while the scroll bar moves it.
        /// </summary>
        public event DependencyPropertyChangedEventHandler YChanged;
        /// <summary>
        /// Vertical counterpart of OnXChanged. It uses the same provider check and locks, and the
        /// same pixel or cell mapping of Y and VY to the value of SB_V.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                return;
            }
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Top = v_Actual.GetTop(Y);
                double v_Height = v_Actual.GetHeight(Y);
                // ExtendHeight minus the inner grid height is the pixel distance that can be
                // scrolled. It is clamped to at least 1, so content shorter than the grid does not
                // divide by zero or by a negative number.
                double v_RangeH = (v_Actual.ExtendHeight - this.GD_In.ActualHeight);
                v_RangeH = Math.Max(v_RangeH, 1);
                SB_V.Value = (v_Top + VY * v_Height) / v_RangeH;
            }
            else
            {
                int v_RangeH = GetHiddenHeight();
                // For example 50 rows with VH 10 give 41 possible first rows, and Y 20 with VY
                // 0.25 gives 20.25 / 41, about 0.494.
                SB_V.Value = (Y + VY) / v_RangeH;
            }

            // unlock
            isviewportchanging = false;
        }

        /// <summary>
        /// Number of columns created in the window. UpdateLogicalWidth sets it from the control
        /// width, and the indexer and HitLogic treat X up to X + W - 1 as the created range.
        /// </summary>
        public static readonly DependencyProperty WProperty =
            DependencyProperty.Register(nameof(W), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_W));
        public int W
        {
            get => (int)GetValue(WProperty);
            set => SetValue(WProperty, value);
        }
        private static void OnPropertyChanged_W(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnWChanged(e);
            }
        }
        protected virtual void OnWChanged(DependencyPropertyChangedEventArgs e)
        {
            // W is copied into VW. UpdateVisualWidth later replaces it with the visible count.
            VW = W;
        }

        /// <summary>
        /// Number of rows created in the window. UpdateLogicalHeight sets it, and the created range
        /// is Y up to Y + H - 1.
        /// </summary>
        public static readonly DependencyProperty HProperty =
            DependencyProperty.Register(nameof(H), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_H));
        public int H
        {
            get => (int)GetValue(HProperty);
            set => SetValue(HProperty, value);
        }
        private static void OnPropertyChanged_H(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnHChanged(e);
            }
        }
        /// <summary>
        /// VH takes H until UpdateVisualHeight replaces it with the visible row count. Each change
        /// runs OnVHChanged and so refreshes the vertical scroll bar.
        /// </summary>
        protected virtual void OnHChanged(DependencyPropertyChangedEventArgs e)
        {
            VH = H;
        }

        /// <summary>
        /// Fraction of the first column already scrolled past. Values from the bar and the
        /// animation stay from 0 to 1. UpdatePadding multiplies it by a cell width to shift the
        /// panels by pixels.
        /// </summary>
        public static readonly DependencyProperty VXProperty =
            DependencyProperty.Register(nameof(VX), typeof(double), typeof(MVirStack),
            new PropertyMetadata(0d, OnPropertyChanged_VX));
        public double VX
        {
            get => (double)GetValue(VXProperty);
            set => SetValue(VXProperty, value);
        }
        private static void OnPropertyChanged_VX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnVXChanged(e);
            }
        }
        /// <summary>
        /// Unlike OnXChanged, this updates the padding and raises VXChanged even while a lock is
        /// held, so the panels move during scroll bar changes and animation steps. Only the bar
        /// sync is skipped in that case. Without a provider, neither the padding nor the event is
        /// updated.
        /// </summary>
        protected virtual void OnVXChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                UpdatePadding();
                VXChanged?.Invoke(this, e);
                return;
            }
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Left = v_Actual.GetLeft(X);
                double v_Width = v_Actual.GetWidth(X);
                double v_RangeW = (v_Actual.ExtendWidth - this.GD_In.ActualWidth);
                v_RangeW = Math.Max(v_RangeW, 1);
                SB_H.Value = (v_Left + VX * v_Width) / v_RangeW;
            }
            else
            {
                int v_RangeX = GetHiddenWidth();
                SB_H.Value = (X + VX) / v_RangeX;
            }

            // unlock
            isviewportchanging = false;


            // Update the Padding by new StackSources
            UpdatePadding();

            // flow even
            VXChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler VXChanged;

        /// <summary>
        /// Fraction of the first row already scrolled past. UpdatePadding scales it by the first
        /// row height or the overflow height.
        /// </summary>
        public static readonly DependencyProperty VYProperty =
            DependencyProperty.Register(nameof(VY), typeof(double), typeof(MVirStack),
            new PropertyMetadata(0d, OnPropertyChanged_VY));
        public double VY
        {
            get => (double)GetValue(VYProperty);
            set => SetValue(VYProperty, value);
        }
        private static void OnPropertyChanged_VY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnVYChanged(e);
            }
        }
        /// <summary>
        /// Vertical counterpart of OnVXChanged. Under a lock it only updates the padding and raises
        /// VYChanged. Otherwise it first moves SB_V to match Y and VY.
        /// </summary>
        protected virtual void OnVYChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                UpdatePadding();
                VYChanged?.Invoke(this, e);
                return;
            }
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Top = v_Actual.GetTop(Y);
                double v_Height = v_Actual.GetHeight(Y);
                double v_RangeH = (v_Actual.ExtendHeight - this.GD_In.ActualHeight);
                v_RangeH = Math.Max(v_RangeH, 1);
                SB_V.Value = (v_Top + VY * v_Height) / v_RangeH;
            }
            else
            {
                int v_RangeH = GetHiddenHeight();
                SB_V.Value = (Y + VY) / v_RangeH;
            }

            // unlock
            isviewportchanging = false;


            // Update the Padding by new StackSources
            UpdatePadding();

            // flow even
            VYChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler VYChanged;

        /// <summary>
        /// Count of columns the inner panel reports as visible, after UpdateVisualWidth has run. It
        /// sets the scroll range through GetHiddenWidth and the right edge X + VW - 1 used by
        /// ScrollIntoView and the navigation planning.
        /// </summary>
        public static readonly DependencyProperty VWProperty =
            DependencyProperty.Register(nameof(VW), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_VW));
        public int VW
        {
            get => (int)GetValue(VWProperty);
            set => SetValue(VWProperty, value);
        }
        private static void OnPropertyChanged_VW(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnVWChanged(e);
            }
        }
        /// <summary>
        /// Any change of the visible count resizes and repositions the horizontal bar and rechecks
        /// whether the bar should be shown.
        /// </summary>
        protected virtual void OnVWChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateHorizontalScroll();
        }

        /// <summary>
        /// Count of rows the inner panel reports as visible. It bounds the vertical range through
        /// GetHiddenHeight and the bottom edge Y + VH - 1.
        /// </summary>
        public static readonly DependencyProperty VHProperty =
            DependencyProperty.Register(nameof(VH), typeof(int), typeof(MVirStack),
            new PropertyMetadata(0, OnPropertyChanged_VH));
        public int VH
        {
            get => (int)GetValue(VHProperty);
            set => SetValue(VHProperty, value);
        }
        private static void OnPropertyChanged_VH(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnVHChanged(e);
            }
        }
        protected virtual void OnVHChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateVerticalScroll();
        }

        #endregion


        #region Navigate

        /// <summary>
        /// 视口正在变更时的，导航器对象
        /// 导航器对象将会自动进入一个平滑动画的位移中。
        /// </summary>
        public static readonly DependencyProperty AnimProperty =
            DependencyProperty.Register(nameof(Anim), typeof(MVirStackViewportAnimation), typeof(MVirStack),
            new PropertyMetadata(null, OnPropertyChanged_Anim));
        /// <summary>
        /// Holds the distance still to travel, DX and DY. IsXActual and IsYActual tell whether each
        /// distance is in pixels or in cells. OnTimer or OnMouseWheel fills it, each step tick
        /// consumes part of it, and a planning tick drops it whenever Navigate is null.
        /// </summary>
        public MVirStackViewportAnimation Anim
        {
            get => (MVirStackViewportAnimation)GetValue(AnimProperty);
            set => SetValue(AnimProperty, value);
        }
        private static void OnPropertyChanged_Anim(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnAnimChanged(e);
            }
        }
        /// <summary>
        /// Nothing reacts here. OnTimer reads Anim again on every tick.
        /// </summary>
        protected virtual void OnAnimChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// 滚动到指定位置的指令，指定的位置根据导航指令Neviagte.E
        /// 而改变。在上一个导航正在运行中时，如果本指令为空，
        /// 则上一个导航不会被修正。（除非上一个导航失效，这将被清零）。
        /// 如果本导航存在，则立即进入下一组的导航路线。成功时会清零。
        /// 在清零之前将修正Anim.DX，Anim.DY的值。
        /// </summary>
        public static readonly DependencyProperty NavigateProperty =
            DependencyProperty.Register(nameof(Navigate), typeof(MVirStackNavigate), typeof(MVirStack),
            new PropertyMetadata(null, OnPropertyChanged_Navigate));
        /// <summary>
        /// Current navigation request, made of the flag set E and the target cell X, Y. OnTimer
        /// turns it into Anim distances on planning ticks and clears the horizontal or vertical
        /// bits as each axis reaches its end. Setting a new request replaces the old one at once.
        /// </summary>
        public MVirStackNavigate Navigate
        {
            get => (MVirStackNavigate)GetValue(NavigateProperty);
            set => SetValue(NavigateProperty, value);
        }
        private static void OnPropertyChanged_Navigate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnNavigateChanged(e);
            }
        }
        protected virtual void OnNavigateChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }

        #endregion




        /// <summary>
        /// Appearance
        /// </summary>

        #region XAxisScrollBarDisabled

        public static readonly DependencyProperty IsHorizontalScrollDisabledProperty =
            DependencyProperty.Register(nameof(IsHorizontalScrollDisabled), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsHorizontalScrollDisabled));
        /// <summary>
        /// 一个<c>FALSE</c>值，指示禁用水平滚动条。
        /// </summary>
        public bool IsHorizontalScrollDisabled
        {
            get => (bool)GetValue(IsHorizontalScrollDisabledProperty);
            set => SetValue(IsHorizontalScrollDisabledProperty, value);
        }
        private static void OnPropertyChanged_IsHorizontalScrollDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsHorizontalScrollDisabledChanged(e);
            }
        }
        /// <summary>
        /// Rerunning UpdateHorizontalScroll collapses the bar when it is disabled, or recomputes
        /// whether the bar is needed when it is enabled. SB_H_ValueChanged also ignores value
        /// changes while the bar is disabled.
        /// </summary>
        protected virtual void OnIsHorizontalScrollDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateHorizontalScroll();
        }

        /// <summary>
        /// 禁用水平方向的导航动画。
        /// </summary>
        public static readonly DependencyProperty IsHorizontalNevigateDisabledProperty =
            DependencyProperty.Register(nameof(IsHorizontalNevigateDisabled), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsHorizontalNevigateDisabled));
        /// <summary>
        /// When true, OnTimer neither plans nor steps horizontal motion. Navigate bits and Anim.DX
        /// stay untouched on that axis.
        /// </summary>
        public bool IsHorizontalNevigateDisabled
        {
            get => (bool)GetValue(IsHorizontalNevigateDisabledProperty);
            set => SetValue(IsHorizontalNevigateDisabledProperty, value);
        }
        private static void OnPropertyChanged_IsHorizontalNevigateDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsHorizontalNevigateDisabledChanged(e);
            }
        }
        protected virtual void OnIsHorizontalNevigateDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }

        public static readonly DependencyProperty IsHorizontalScrollVisibleProperty =
            DependencyProperty.Register(nameof(IsHorizontalScrollVisible), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsHorizontalScrollVisible));
        /// <summary>
        /// Only code in the same assembly can set this. Its value comes from the binding to
        /// SB_H.IsVisible made in the constructor.
        /// </summary>
        public bool IsHorizontalScrollVisible
        {
            get => (bool)GetValue(IsHorizontalScrollVisibleProperty);
            internal set => SetValue(IsHorizontalScrollVisibleProperty, value);
        }
        private static void OnPropertyChanged_IsHorizontalScrollVisible(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsHorizontalScrollVisibleChanged(e);
            }
        }
        protected virtual void OnIsHorizontalScrollVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
            IsHorizontalScrollVisibleChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler IsHorizontalScrollVisibleChanged;

        #endregion

        #region YAxisScrollBarDisabled

        public static readonly DependencyProperty IsVerticalScrollDisabledProperty =
            DependencyProperty.Register(nameof(IsVerticalScrollDisabled), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsVerticalScrollDisabled));
        /// <summary>
        /// 一个<c>FALSE</c>值，指示禁用垂直滚动条。
        /// </summary>
        public bool IsVerticalScrollDisabled
        {
            get => (bool)GetValue(IsVerticalScrollDisabledProperty);
            set => SetValue(IsVerticalScrollDisabledProperty, value);
        }
        private static void OnPropertyChanged_IsVerticalScrollDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsVerticalScrollDisabledChanged(e);
            }
        }
        /// <summary>
        /// Collapses or re-evaluates SB_V the same way the horizontal flag does for SB_H.
        /// SB_V_ValueChanged ignores changes while the bar is disabled.
        /// </summary>
        protected virtual void OnIsVerticalScrollDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateVerticalScroll();
        }

        public static readonly DependencyProperty IsVerticalNevigateDisabledProperty =
            DependencyProperty.Register(nameof(IsVerticalNevigateDisabled), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsVerticalNevigateDisabled));
        /// <summary>
        /// 禁用垂直方向的导航动画。
        /// </summary>
        public bool IsVerticalNevigateDisabled
        {
            // When true, OnTimer skips planning and stepping on the vertical axis, including steps
            // toward a mouse wheel distance.
            get => (bool)GetValue(IsVerticalNevigateDisabledProperty);
            set => SetValue(IsVerticalNevigateDisabledProperty, value);
        }
        private static void OnPropertyChanged_IsVerticalNevigateDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsVerticalNevigateDisabledChanged(e);
            }
        }
        protected virtual void OnIsVerticalNevigateDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }


        public static readonly DependencyProperty IsVerticalScrollVisibleProperty =
            DependencyProperty.Register(nameof(IsVerticalScrollVisible), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsVerticalScrollVisible));
        public bool IsVerticalScrollVisible
        {
            get => (bool)GetValue(IsVerticalScrollVisibleProperty);
            internal set => SetValue(IsVerticalScrollVisibleProperty, value);
        }
        private static void OnPropertyChanged_IsVerticalScrollVisible(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsVerticalScrollVisibleChanged(e);
            }
        }
        protected virtual void OnIsVerticalScrollVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
            IsVerticalScrollVisibleChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler IsVerticalScrollVisibleChanged;

        #endregion

        #region SmoothDisabled

        /// <summary>
        /// When true, UpdatePadding, HitTest, HitActualX, HitActualY and the follow-mode hit test
        /// use a first-cell size of 0, so VX and VY no longer shift the panels. The exception is a
        /// provider without an actual sizer with the last cell in view, where the overflow size
        /// still applies.
        /// </summary>
        public static readonly DependencyProperty IsSoftDisabledProperty =
            DependencyProperty.Register(nameof(IsSoftDisabled), typeof(bool), typeof(MVirStack),
            new PropertyMetadata(false, OnPropertyChanged_IsSoftDisabled));
        /// <summary>
        /// 一个<c>FALSE</c>值，指示禁用平滑的滚动，将视口滚动时进入硬滚动模式。
        /// 当设为<c>TRUE</c>时，滚动视口时将只会到达一组组件的顶点对齐。
        /// </summary>
        public bool IsSoftDisabled
        {
            get => (bool)GetValue(IsSoftDisabledProperty);
            set => SetValue(IsSoftDisabledProperty, value);
        }
        private static void OnPropertyChanged_IsSoftDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnIsSoftDisabledChanged(e);
            }
        }
        /// <summary>
        /// The padding is recomputed at once, so the panels immediately switch between a
        /// cell-aligned and a fractionally shifted position.
        /// </summary>
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdatePadding();
            IsSoftDisabledChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler IsSoftDisabledChanged;

        #endregion

        #region PanelZOrderSwitch

        /// <summary>
        /// 水平面板的层次设置，之间隐藏的
        /// </summary>
        public static readonly DependencyProperty HorizontalPanelZOrderProperty =
            DependencyProperty.Register(nameof(HorizontalPanelZOrder), typeof(Enum_HorizontalPanelZOrder), typeof(MVirStack),
            new PropertyMetadata(Enum_HorizontalPanelZOrder.Default, OnPropertyChanged_HorizontalPanelZOrder));
        /// <summary>
        /// 水平面板的层次设置，之间隐藏的
        /// </summary>
        public Enum_HorizontalPanelZOrder HorizontalPanelZOrder
        {
            get => (Enum_HorizontalPanelZOrder)GetValue(HorizontalPanelZOrderProperty);
            set => SetValue(HorizontalPanelZOrderProperty, value);
        }
        private static void OnPropertyChanged_HorizontalPanelZOrder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnHorizontalPanelZOrderChanged(e);
            }
        }
        protected virtual void OnHorizontalPanelZOrderChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// 垂直面板的层次设置
        /// </summary>
        public static readonly DependencyProperty VerticalPanelZOrderProperty =
            DependencyProperty.Register(nameof(VerticalPanelZOrder), typeof(Enum_VerticalPanelZOrder), typeof(MVirStack),
            new PropertyMetadata(Enum_VerticalPanelZOrder.Default, OnPropertyChanged_VerticalPanelZOrder));
        /// <summary>
        /// 垂直面板的层次设置
        /// </summary>
        public Enum_VerticalPanelZOrder VerticalPanelZOrder
        {
            get => (Enum_VerticalPanelZOrder)GetValue(VerticalPanelZOrderProperty);
            set => SetValue(VerticalPanelZOrderProperty, value);
        }
        private static void OnPropertyChanged_VerticalPanelZOrder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnVerticalPanelZOrderChanged(e);
            }
        }
        protected virtual void OnVerticalPanelZOrderChanged(DependencyPropertyChangedEventArgs e)
        {
            // do nothing
        }


        #region InnerLayout

        public static readonly DependencyProperty InnerLayoutContextProperty =
            DependencyProperty.Register(nameof(InnerLayoutContext), typeof(MVirStackInnerLayoutContext), typeof(MVirStack),
            new PropertyMetadata(null, OnPropertyChanged_InnerLayoutContext));
        /// <summary>
        /// Layout settings applied to the main panel's border, BD_In. The constructor creates a
        /// default one, and each replacement rebinds BD_In to the new object.
        /// </summary>
        public MVirStackInnerLayoutContext InnerLayoutContext
        {
            get => (MVirStackInnerLayoutContext)GetValue(InnerLayoutContextProperty);
            set => SetValue(InnerLayoutContextProperty, value);
        }
        private static void OnPropertyChanged_InnerLayoutContext(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnInnerLayoutContextChanged(e);
            }
        }
        protected virtual void OnInnerLayoutContextChanged(DependencyPropertyChangedEventArgs e)
        {
            // The bindings are one way from the context, so later property changes on the same
            // context object reach BD_In without running this again.
            BindingLayout(BD_In, InnerLayoutContext);
        }

        #endregion


        #region InnerAttached

        public static readonly DependencyProperty AttachedCollectionProperty =
            DependencyProperty.Register(nameof(AttachedCollection), typeof(System.Collections.ObjectModel.ObservableCollection<MVirStackAttached>), typeof(MVirStack),
            new PropertyMetadata(null, OnPropertyChanged_AttachedCollection));
        /// <summary>
        /// Each entry gets its own inner panel inside a Border in GD_In, and ResetAttached keeps
        /// those panels in step with the entries. Both replacing the collection and any change
        /// inside it rebuild the list.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MVirStackAttached> AttachedCollection
        {
            get => (System.Collections.ObjectModel.ObservableCollection<MVirStackAttached>)GetValue(AttachedCollectionProperty);
            set => SetValue(AttachedCollectionProperty, value);
        }
        private static void OnPropertyChanged_AttachedCollection(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnAttachedCollectionChanged(e);
            }
        }
        /// <summary>
        /// The CollectionChanged handler moves from the old collection to the new one, so only the
        /// current collection drives ResetAttached.
        /// </summary>
        protected virtual void OnAttachedCollectionChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is System.Collections.ObjectModel.ObservableCollection<MVirStackAttached> v_Old)
            {
                v_Old.CollectionChanged -= OnAttachedCollectionEvented;
            }
            if (e.NewValue is System.Collections.ObjectModel.ObservableCollection<MVirStackAttached> v_New)
            {
                v_New.CollectionChanged += OnAttachedCollectionEvented;
            }
            ResetAttached();
        }
        /// <summary>
        /// Every kind of collection change, including a reset, is handled the same way. The panel
        /// count is matched to the collection and each panel is rebound to its entry.
        /// </summary>
        private void OnAttachedCollectionEvented(object sender, NotifyCollectionChangedEventArgs e)
        {
            ResetAttached();
        }

        #endregion



        #region PanelSize

        /// <summary>
        /// 因子矩阵的长度信息。您可以通过指定它的值，还有来了解当前矩阵的有效性。
        /// </summary>
        public static readonly DependencyProperty StretchXProperty =
            DependencyProperty.Register(nameof(StretchX), typeof(int), typeof(MVirStack),
            new PropertyMetadata(-1, OnPropertyChanged_StretchX));
        /// <summary>
        /// Defaults to -1. A change only invalidates the measure and arrange of UI_In, so the next
        /// layout pass runs with the new value.
        /// </summary>
        public int StretchX
        {
            get => (int)GetValue(StretchXProperty);
            set => SetValue(StretchXProperty, value);
        }
        private static void OnPropertyChanged_StretchX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnStretchXChanged(e);
            }
        }
        protected virtual void OnStretchXChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UI_In.InvalidateMeasure();
            this.UI_In.InvalidateArrange();
        }

        /// <summary>
        /// 因子矩阵的宽度信息。您可以通过指定它的值，还有来了解当前矩阵的有效性。
        /// </summary>
        public static readonly DependencyProperty StretchYProperty =
            DependencyProperty.Register(nameof(StretchY), typeof(int), typeof(MVirStack),
            new PropertyMetadata(-1, OnPropertyChanged_StretchY));
        /// <summary>
        /// Defaults to -1, and a change invalidates UI_In's layout just as StretchX does.
        /// </summary>
        public int StretchY
        {
            get => (int)GetValue(StretchYProperty);
            set => SetValue(StretchYProperty, value);
        }
        private static void OnPropertyChanged_StretchY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnStretchYChanged(e);
            }
        }
        protected virtual void OnStretchYChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UI_In.InvalidateMeasure();
            this.UI_In.InvalidateArrange();
        }

        #endregion


        /// <summary>
        /// 垂直滚动条体验设置
        /// </summary>
        public static DependencyProperty SB_V_SamllChangeProperty = DependencyProperty.Register(nameof(SB_V_SamllChange), typeof(double), typeof(MVirStack), new PropertyMetadata(20.0, OnPropertyChanged_SB_V_SamllChange));
        public double SB_V_SamllChange
        {
            get => (double)GetValue(SB_V_SamllChangeProperty);
            set => SetValue(SB_V_SamllChangeProperty, value);
        }
        private static void OnPropertyChanged_SB_V_SamllChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStack v_Ins)
            {
                v_Ins.OnSB_V_SamllChangeChanged(e);
            }
        }
        /// <summary>
        /// Defaults to 20. Infinite or NaN values are ignored and leave the previous SmallChange of
        /// SB_V in place.
        /// </summary>
        protected virtual void OnSB_V_SamllChangeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (double.IsInfinity(SB_V_SamllChange) || double.IsNaN(SB_V_SamllChange))
            {
                return;
            }
            SB_V.SmallChange = SB_V_SamllChange;
        }

        #endregion


        /// <summary>
        /// 公共属性(ReadOnly)
        /// </summary>

        #region ExportFlags

        public bool IsViweportChanging { get => isviewportchanging; }
        /// <summary>
        /// These expose the private locks. While IsScrollChanging is true, changes to X, Y, VX and
        /// VY come from a scroll bar handler or from the timer. IsReseting is true only while Reset
        /// writes X and Y.
        /// </summary>
        public bool IsScrollChanging { get => isscrollchanging; }
        public bool IsReseting { get => isreseting; }
        public bool IsResizing { get => isresizing; }

        #endregion



        /// <summary>
        /// 对外接口
        /// </summary>

        #region Actions

        public UIElement this[int x, int y]
        {
            // Cells outside the created window, X up to X + W - 1 and Y up to Y + H - 1, give
            // null. Inside it, coordinates are made relative to the window before UI_In is asked.
            // For example with X 10 and W 12, column 15 is UI_In column 5 and column 22 is null.
            get
            {
                // check bounding
                if (x < X || y < Y || x >= X + W || y >= Y + H)
                {
                    return null;
                }
                // return UI[x-X, y-Y]
                return UI_In[x - X, y - Y];
            }
        }

        /// <summary>
        /// 执行所有内部的代码
        /// </summary>
        /// <param name="invoke"></param>
        protected void InnersInvoke(Action<MVirStackIn> invoke)
        {
            if (invoke != null)
            {
                // The main panel runs first, then the attached panels in collection order.
                invoke(this.UI_In);
            }
            // While attachedinners is still null, only UI_In is visited.
            if (attachedinners != null)
            {
                foreach (var v_Item in attachedinners)
                {
                    if (invoke != null)
                    {
                        invoke(v_Item);
                    }
                }
            }
        }



        #region ResetLayout

        /// <summary>
        /// 修改布局状态
        /// </summary>
        /// <param name="border"></param>
        /// <param name="attached"></param>
        protected void BindingLayout(Border border, MVirStackAttached attached)
        {
            // Each Border property follows the same-named member under the entry's Layout, one
            // way. A change to that layout therefore reaches the Border without ResetAttached
            // running again.
            var v_HorizontalAlignment = new Binding("Layout.HorizontalAlignment")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.HorizontalAlignmentProperty, v_HorizontalAlignment);
            var v_VerticalAlignment = new Binding("Layout.VerticalAlignment")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.VerticalAlignmentProperty, v_VerticalAlignment);
            var v_Margin = new Binding("Layout.Margin")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MarginProperty, v_Margin);
            var v_Width = new Binding("Layout.Width")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.WidthProperty, v_Width);
            var v_Height = new Binding("Layout.Height")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.HeightProperty, v_Height);
            var v_MinWidth = new Binding("Layout.MinWidth")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MinWidthProperty, v_MinWidth);
            var v_MinHeight = new Binding("Layout.MinHeight")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MinHeightProperty, v_MinHeight);
            var v_MaxWidth = new Binding("Layout.MaxWidth")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MaxWidthProperty, v_MaxWidth);
            var v_MaxHeight = new Binding("Layout.MaxHeight")
            {
                Source = attached,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MaxHeightProperty, v_MaxHeight);
        }

        /// <summary>
        /// 修改布局状态
        /// </summary>
        /// <param name="border"></param>
        /// <param name="layout"></param>
        protected void BindingLayout(Border border, MVirStackInnerLayoutContext layout)
        {
            // These are the same nine bindings as in the other overload, but they read straight
            // from the context object rather than through a Layout member.
            var v_HorizontalAlignment = new Binding("HorizontalAlignment")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.HorizontalAlignmentProperty, v_HorizontalAlignment);
            var v_VerticalAlignment = new Binding("VerticalAlignment")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.VerticalAlignmentProperty, v_VerticalAlignment);
            var v_Margin = new Binding("Margin")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MarginProperty, v_Margin);
            var v_Width = new Binding("Width")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.WidthProperty, v_Width);
            var v_Height = new Binding("Height")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.HeightProperty, v_Height);
            var v_MinWidth = new Binding("MinWidth")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MinWidthProperty, v_MinWidth);
            var v_MinHeight = new Binding("MinHeight")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MinHeightProperty, v_MinHeight);
            var v_MaxWidth = new Binding("MaxWidth")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MaxWidthProperty, v_MaxWidth);
            var v_MaxHeight = new Binding("MaxHeight")
            {
                Source = layout,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(border, Border.MaxHeightProperty, v_MaxHeight);
        }

        #endregion

        #region Reset

        /// <summary>
        /// 强制内部重置
        /// </summary>
        protected void Reset()
        {
            // Without a provider nothing is reset. ResetAttached with no provider therefore only
            // rebuilds the panel list.
            if (this.ItemProvider == null)
            {
                return;
            }
            // isreseting is true only while X and Y are written below, so XChanged and YChanged
            // handlers raised by those writes see IsReseting as true.
            isreseting = true;
            // Bound X and Y are left alone. Only unbound positions return to the start when the
            // provider changes.
            if (!BindingOperations.IsDataBound(this, XProperty))
            {
                X = 0;
            }
            if (!BindingOperations.IsDataBound(this, YProperty))
            {
                Y = 0;
            }
            isreseting = false;
            // Resize runs after the flag is cleared, so the resize itself is not reported as a
            // reset.
            Resize();
        }

        /// <summary>
        /// 强制调整大小
        /// </summary>
        protected void Resize()
        {
            // First fixes W and H and clamps X and Y, then resets every inner panel. It runs on
            // provider changes, provider content changes, attached changes and every render size
            // change.
            if (this.ItemProvider == null)
            {
                return;
            }
            isresizing = true;

            // 更新逻辑的大小，并应用视口的可见性
            UpdateLogicalWidth();
            UpdateLogicalHeight();

            // 唯一需要做的一件事，重置水平滚动条
            if (this.UI_In.GetOverflowWidth() == 0)
            {
                // The bar value is forced to 0 only when UI_In reports no overflow width.
                // Otherwise it is left for the later scroll updates.
                SB_H.Value = 0;
            }

            // unlock
            isresizing = false;

            // 通知内部重置（内部将自动应用Resize方法）
            InnersInvoke((inner) =>
            {
                // The main panel is reset first and then the attached panels in order, after
                // isresizing has been cleared.
                inner.Reset();
            });
        }

        /// <summary>
        /// 重新设置附加指定
        /// </summary>
        protected void ResetAttached()
        {
            // A null collection removes every attached Border from GD_In and empties the list but
            // keeps the list object. Reset is not called in that case.
            if (AttachedCollection == null)
            {
                if (attachedinners != null)
                {
                    foreach (var v_Old in attachedinners)
                    {
                        // The Parent of each panel made here is the Border created for it below,
                        // so the cast holds for those panels.
                        GD_In.Children.Remove((Border)v_Old.Parent);
                    }
                    attachedinners.Clear();
                }
                return;
            }
            if (attachedinners == null)
            {
                attachedinners = new ObservableCollection<MVirStackIn>();
            }
            // One inner panel inside a Border is kept for each attached entry. Extra panels are
            // removed from the end, and AttachIndex stays equal to the position.
            while (attachedinners.Count < AttachedCollection.Count)
            {
                MVirStackIn v_In = new MVirStackIn()
                {
                    AttachIndex = attachedinners.Count,
                };
                var v_Border = new Border()
                {
                    Child = v_In,
                };
                attachedinners.Add(v_In);
                GD_In.Children.Add(v_Border);
            }
            while (attachedinners.Count > AttachedCollection.Count)
            {
                var v_In = attachedinners.LastOrDefault();
                var v_Border = (Border)v_In.Parent;
                attachedinners.Remove(v_In);
                GD_In.Children.Remove(v_Border);
            }
            // Every remaining panel is rebound even when its entry did not change, so a replaced
            // entry at the same index takes over the existing panel.
            for (int _i = 0; _i < attachedinners.Count; _i++)
            {
                var v_Attach = AttachedCollection[_i];
                var v_In = attachedinners[_i];
                var v_Border = (Border)v_In.Parent;
                v_In.Attached = v_Attach;
                BindingLayout(v_Border, v_Attach);
            }
            // Reset finally resizes and resets all panels, including the new ones, but only when a
            // provider is set.
            Reset();
        }


        #endregion


        #region Transform

        protected void UpdateLogicalWidth()
        {
            // A missing provider or inner panel leaves W unchanged.
            if (this.ItemProvider == null || this.UI_In == null)
            {
                return;
            }
            // Cells created across: as many as fit plus 3 spare for partly shown edges, capped at
            // XCount. For example 500 px with 60 px items gives 8 + 3 = 11.
            W = Math.Max(0, Math.Min((int)(this.UI_In.ActualWidth / this.ItemProvider.ItemWidth) + 3, this.ItemProvider.XCount));

            // try adjust viewport
            // when it has overflowed, adjust it
            if (!BindingOperations.IsDataBound(this, XProperty))
            {
                // X is pulled back only when it is not data-bound. The limit XCount - VW uses VW,
                // which still holds the previous visible count or the value copied from W. For
                // example 100 columns, VW 8 and X 95 move X to 92, and VX to 0 when VX is unbound.
                int v_X1 = this.ItemProvider.XCount - VW;
                v_X1 = Math.Max(v_X1, 0);
                if (v_X1 < X)
                {
                    X = v_X1;
                    if (!BindingOperations.IsDataBound(this, VXProperty))
                    {
                        VX = 0;
                    }
                }
            }
        }
        protected void UpdateLogicalHeight()
        {
            if (this.ItemProvider == null || this.UI_In == null)
            {
                return;
            }
            // Rows created are the rows that fit plus 3, capped at YCount and kept at least 0. For
            // example 300 px with 40 px rows and 1000 rows gives 7 + 3 = 10.
            H = Math.Max(0, Math.Min((int)(this.UI_In.ActualHeight / this.ItemProvider.ItemHeight) + 3, this.ItemProvider.YCount));

            // try adjust viewport
            // when it has overflowed, adjust it
            if (!BindingOperations.IsDataBound(this, YProperty))
            {
                // This is the same clamp as for X. With 50 rows, VH 10 and Y 45, Y becomes 40 and
                // an unbound VY becomes 0.
                int v_Y1 = this.ItemProvider.YCount - VH;
                v_Y1 = Math.Max(v_Y1, 0);
                if (v_Y1 < Y)
                {
                    Y = v_Y1;
                    if (!BindingOperations.IsDataBound(this, VYProperty))
                    {
                        VY = 0;
                    }
                }
            }
        }

        protected void UpdateVisualWidth()
        {
            if (this.ItemProvider == null || this.UI_In == null)
            {
                return;
            }
            // VW is the count of columns the inner panel reports as visible. Changing it refreshes
            // the horizontal scroll bar through OnVWChanged.
            VW = this.UI_In.GetVisibleWidth();

            // try adjust viewport
            // when it has overflowed, adjust it
            if (!BindingOperations.IsDataBound(this, XProperty))
            {
                // This is the same clamp as in UpdateLogicalWidth, but against the visible count
                // the panel measured, which the scroll range is also built from.
                int v_X1 = this.ItemProvider.XCount - VW;
                v_X1 = Math.Max(v_X1, 0);
                if (v_X1 < X)
                {
                    X = v_X1;
                    if (!BindingOperations.IsDataBound(this, VXProperty))
                    {
                        VX = 0;
                    }
                }
            }
        }
        protected void UpdateVisualHeight()
        {
            if (this.ItemProvider == null || this.UI_In == null)
            {
                return;
            }
            // VH gets the panel's visible row count. A change runs OnVHChanged and refreshes SB_V
            // before the clamp below.
            VH = this.UI_In.GetVisibleHeight();

            // try adjust viewport
            // when it has overflowed, adjust it
            if (!BindingOperations.IsDataBound(this, YProperty))
            {
                int v_Y1 = this.ItemProvider.YCount - VH;
                v_Y1 = Math.Max(v_Y1, 0);
                if (v_Y1 < Y)
                {
                    Y = v_Y1;
                    if (!BindingOperations.IsDataBound(this, VYProperty))
                    {
                        VY = 0;
                    }
                }
            }
        }


        /// <summary>
        /// 更新状态
        /// </summary>
        protected void UpdatePadding()
        {
            // The inner panels are moved by a negative margin equal to the scrolled part of the
            // first cell. That gives smooth scrolling while only whole cells are created.
            if (this.ItemProvider == null || this.UI_In == null)
            {
                return;
            }

            // .. -> ((unit -> transform -> soft -> opcache -> center -> begin)
            // begin
            double a_W = UI_In.GetFirstWidth();
            double a_H = UI_In.GetFirstHeight();

            // soft
            if (IsSoftDisabled)
            {
                // With smooth scrolling off, both offsets are zero, so the panels stay
                // cell-aligned whatever VX and VY are, except for the overflow case below.
                a_W = a_H = 0;
            }

            // opcache
            if (this.ItemProvider != null && !(this.ItemProvider is IMVirStackActualSizer))
            {
                // Without an actual sizer, once the last column is inside the visible window, the
                // shift is scaled from the overflow width UI_In reports instead of the first
                // cell's width. For example 25 px of overflow with VX 0.4 shifts the panels 10 px.
                // This check runs after the soft check, so it applies even when smooth scrolling
                // is off.
                if (X + VW >= this.ItemProvider.XCount)
                {
                    a_W = UI_In.GetOverflowWidth();
                }
                if (Y + VH >= this.ItemProvider.YCount)
                {
                    a_H = UI_In.GetOverflowHeight();
                }
            }

            // center
            double b_X = a_W * VX;
            double b_Y = a_H * VY;

            // backpush
            InnersInvoke((inner) =>
            {
                // Attached panels that lock an axis are never shifted on that axis. The main
                // panel, whose AttachIndex is outside the collection, always shifts on both.
                if (inner.AttachIndex >= 0 && inner.AttachIndex < AttachedCollection.Count)
                {
                    var v_Attach = AttachedCollection[inner.AttachIndex];
                    // A panel locked on both axes gets a zero margin and is not shifted by VX or
                    // VY.
                    if (v_Attach.LockHorizontal && v_Attach.LockVertical)
                    {
                        inner.Margin = new System.Windows.Thickness(0);
                        return;
                    }
                    if (v_Attach.LockHorizontal)
                    {
                        // Locked horizontally, only the vertical shift is applied. The next case
                        // is the reverse.
                        inner.Margin = new System.Windows.Thickness(0, -b_Y, 0, b_Y);
                        return;
                    }
                    if (v_Attach.LockVertical)
                    {
                        inner.Margin = new System.Windows.Thickness(-b_X, 0, b_X, 0);
                        return;
                    }
                    inner.Margin = new System.Windows.Thickness(-b_X, -b_Y, b_X, b_Y);
                    return;
                }
                // The main panel gets the margin (-b_X, -b_Y, b_X, b_Y). For example a 60 px first
                // column with VX 0.5 gives b_X 30: left -30 and right +30 slide the panel 30 px
                // left without changing its width.
                inner.Margin = new System.Windows.Thickness(-b_X, -b_Y, b_X, b_Y);
            });
        }

        #endregion


        #region Scroll


        protected void UpdateVerticalScroll()
        {
            // Visibility is only compared here. The grid is remeasured later by
            // UpdateGridFromScroll, because hiding the bar changes the space the inner area gets.
            bool v_VisibilityToggled = true;

            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                return;
            }
            // From here to the end, isviewportchanging makes the X, Y, VX and VY change handlers
            // skip their bar sync, and SB_V_ValueChanged skip its viewport update.
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Top = v_Actual.GetTop(Y);
                double v_Height = v_Actual.GetHeight(Y);
                double v_RangeH = (v_Actual.ExtendHeight - this.GD_In.ActualHeight);
                v_RangeH = Math.Max(v_RangeH, 1);
                SB_V.Value = (v_Top + VY * v_Height) / v_RangeH;
                // With an actual sizer the value is the pixel offset over the scrollable pixel
                // range. The range is clamped to at least 1 to avoid dividing by zero.
                SB_V.ViewportSize = (this.ActualHeight / v_RangeH);
            }
            else
            {
                // In logical mode the bar value is the fractional first row divided by the number
                // of possible first rows, so it runs from 0 to 1.
                int v_HiddenHeight = GetHiddenHeight();
                SB_V.Value = (Y + VY) / v_HiddenHeight;
                // ViewportSize uses the same divisor as the value. For example VH 10 with 41
                // positions gives about 0.244, and in pixel mode the control height over the
                // scrollable range is used instead.
                SB_V.ViewportSize = (double)VH / v_HiddenHeight;
            }


            // update the scrollbar visibility
            Visibility v_YV = SB_V.Visibility;
            if (IsVerticalScrollDisabled)
            {
                SB_V.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The bar is hidden only when all rows fit and both the first and last rows are
                // fully shown.
                SB_V.Visibility = VH >= this.ItemProvider.YCount && UI_In.IsY0Full() && UI_In.IsY1Full() ? Visibility.Collapsed : Visibility.Visible;
            }
            if (v_YV != SB_V.Visibility)
            {
                // v_VisibilityToggled is always true, so any flip sets the flag that
                // UpdateGridFromScroll consumes.
                hasscrollvisibilitychanged |= v_VisibilityToggled;
                // Each flip is counted. OnTimer collapses both bars when it sees repeated
                // flipping.
                scrollvischange_total++;
            }


            // unlock
            isviewportchanging = false;
        }
        /// <summary>
        /// Horizontal counterpart of UpdateVerticalScroll. It uses the same locks, the same two
        /// ways of computing value and viewport size, and the same visibility test and flip
        /// counting.
        /// </summary>
        protected void UpdateHorizontalScroll()
        {
            bool v_VisibilityToggled = true;

            if (this.ItemProvider == null)
            {
                return;
            }
            // use locker
            if (isscrollchanging || isviewportchanging)
            {
                return;
            }
            isviewportchanging = true;


            // update the scroll bar
            if (this.ItemProvider is IMVirStackActualSizer v_Actual)
            {
                double v_Left = v_Actual.GetLeft(X);
                double v_Width = v_Actual.GetWidth(X);
                double v_RangeW = (v_Actual.ExtendWidth - this.GD_In.ActualWidth);
                v_RangeW = Math.Max(v_RangeW, 1);
                SB_H.Value = (v_Left + VX * v_Width) / v_RangeW;
                SB_H.ViewportSize = (this.ActualWidth / v_RangeW);
            }
            else
            {
                int v_HiddenWidth = GetHiddenWidth();
                SB_H.Value = (X + VX) / v_HiddenWidth;
                // For example 100 columns with VW 8 give 93 positions, a value of (X + VX) / 93,
                // and a ViewportSize of 8 / 93.
                SB_H.ViewportSize = (double)VW / v_HiddenWidth;
            }


            // update the scrollbar visibility
            Visibility v_XV = SB_H.Visibility;
            if (IsHorizontalScrollDisabled)
            {
                SB_H.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The bar is hidden only when every column is visible and the first and last are
                // both fully inside the panel. A disabled bar stays collapsed whatever the content
                // is.
                SB_H.Visibility = VW >= this.ItemProvider.XCount && UI_In.IsX0Full() && UI_In.IsX1Full() ? Visibility.Collapsed : Visibility.Visible;
            }
            if (v_XV != SB_H.Visibility)
            {
                hasscrollvisibilitychanged |= v_VisibilityToggled;
                scrollvischange_total++;
            }


            // unlock
            isviewportchanging = false;
        }


        /// <summary>
        /// 更新由于滚动条引起视图变化，而使得更新布局产生错误显示
        /// </summary>
        protected void UpdateGridFromScroll()
        {
            // 必须是，滚动条切换了可视状态
            if (!hasscrollvisibilitychanged)
            {
                return;
            }
            // The flag is cleared before posting, so all flips reported up to this call lead to
            // one remeasure.
            hasscrollvisibilitychanged = false;
            // lazy handing at window
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                // The remeasure of GD_Out is posted at Background priority, so it runs after the
                // current layout pass and pending higher-priority work, not inside the measure
                // that called this.
                GD_Out.InvalidateMeasure();
                GD_Out.InvalidateArrange();
            }), DispatcherPriority.Background);
        }


        #endregion


        #region Provider



        /// <summary>
        /// 鼠标位置测试
        /// </summary>
        /// <returns></returns>
        public MVirStackHitTestReport HitTest()
        {
            // Uses the current mouse position relative to BD_In.
            return HitTest(Mouse.PrimaryDevice.GetPosition(BD_In));
        }
        public MVirStackHitTestReport HitTest(MouseEventArgs e)
        {
            return HitTest(e.GetPosition(BD_In));
        }
        public MVirStackHitTestReport HitTest(DragEventArgs e)
        {
            return HitTest(e.GetPosition(BD_In));
        }
        /// <summary>
        /// Returns null when there is no provider, while the pointer is over either scroll bar, or
        /// when the hit is not a FrameworkElement.
        /// </summary>
        public MVirStackHitTestReport HitTest(Point p)
        {
            if (this.ItemProvider == null)
            {
                return null;
            }

            // just fast pass
            if (SB_H.IsMouseOver)
            {
                return null;
            }
            if (SB_V.IsMouseOver)
            {
                return null;
            }

            // .. -> ((unit -> transform -> soft -> opcache -> center -> begin)
            // begin
            double a_W = UI_In.GetFirstWidth();
            double a_H = UI_In.GetFirstHeight();

            // soft
            if (IsSoftDisabled)
            {
                a_W = a_H = 0;
            }

            // opcache
            if (this.ItemProvider != null && !(this.ItemProvider is IMVirStackActualSizer))
            {
                if (X + VW >= this.ItemProvider.XCount)
                {
                    a_W = UI_In.GetOverflowWidth();
                }
                if (Y + VH >= this.ItemProvider.YCount)
                {
                    a_H = UI_In.GetOverflowHeight();
                }
            }

            // center
            double b_X = a_W * VX;
            double b_Y = a_H * VY;


            // hitping
            int v_X, v_Y;
            double v_X2, v_Y2;
            // The point is moved by the same b_X and b_Y that UpdatePadding used for the margins,
            // so it lands in the panel's unshifted coordinates. For example a click at x 100 with
            // b_X 30 is tested at 130.
            var v_UI = UI_In.HitTest(new Point(p.X + b_X, p.Y + b_Y), out v_X, out v_Y, out v_X2, out v_Y2);

            // output
            if (!(v_UI is FrameworkElement))
            {
                return null;
            }
            var fo = (FrameworkElement)v_UI;
            // The report carries the element, its DataContext, and the two indexes and two
            // fractional values that UI_In.HitTest returned.
            return new MVirStackHitTestReport(fo, fo.DataContext, v_X, v_Y, v_X2, v_Y2);
        }

        /// <summary>
        /// 逻辑坐标对象测试
        /// </summary>
        /// <param name="lx"></param>
        /// <param name="ly"></param>
        /// <returns></returns>
        public MVirStackHitTestReport HitLogic(int lx, int ly)
        {
            // - check whether it has overflowed
            int v_X = lx - X;
            int v_Y = ly - Y;
            // Coordinates outside the created window report only the logical indexes, with no
            // element. A cell inside the window that has no FrameworkElement returns null instead.
            if (v_X < 0 || v_X >= W || v_Y < 0 || v_Y >= H)
            { // overflowed
                return new MVirStackHitTestReport(null, null, lx, ly, 0, 0);
            }

            // - check whether it is valid
            var v_UI = UI_In.HitLogic(v_X, v_Y);
            if (!(v_UI is FrameworkElement))
            { // invalid
                return null;
            }
            else
            { // valid
                var fo = (FrameworkElement)v_UI;
                // The reported coordinates are the logical ones passed in, with zero fractions.
                return new MVirStackHitTestReport(fo, fo.DataContext, lx, ly, 0, 0);
            }
        }

        /// <summary>
        /// 逻辑点击坐标
        /// </summary>
        /// <param name="lx"></param>
        /// <param name="isright"></param>
        /// <returns></returns>
        public double HitActualX(int lx, bool isright)
        {
            int v_X = lx - X;

            double v_W = UI_In.GetFirstWidth();
            if (IsSoftDisabled)
            {
                v_W = 0;
            }

            // Uses the same offset rules as UpdatePadding. The result is the pixel edge of the
            // cell relative to this control. ItemProvider must be set here.
            if (!(this.ItemProvider is IMVirStackActualSizer) && X + VW >= this.ItemProvider.XCount)
            {
                v_W = UI_In.GetOverflowWidth();
            }

            // The cell edge from UI_In is moved left by the same shift UpdatePadding applies. For
            // example an edge at 180 px with a 60 px first column and VX 0.5 gives 150.
            return -v_W * VX + UI_In.HitActualX(v_X, isright);
        }
        public double HitActualY(int ly, bool isbottom)
        {
            int v_Y = ly - Y;

            double v_H = UI_In.GetFirstHeight();
            if (IsSoftDisabled)
            {
                v_H = 0;
            }

            if (!(this.ItemProvider is IMVirStackActualSizer) && Y + VH >= this.ItemProvider.YCount)
            {
                v_H = UI_In.GetOverflowHeight();
            }

            // For example a top edge at 120 px with a 40 px first row and VY 0.25 gives 110.
            return -v_H * VY + UI_In.HitActualY(v_Y, isbottom);
        }

        /// <summary>
        /// 尺寸信息
        /// </summary>
        /// <returns></returns>
        public double GetActualWidth()
        {
            // These size queries forward to the main inner panel only; attached panels are not
            // consulted.
            return UI_In.GetActualWidth();
        }
        public double GetActualHeight()
        {
            return UI_In.GetActualHeight();
        }
        public double GetViewportWidth()
        {
            return UI_In.GetViewportWidth();
        }
        public double GetViewportHeight()
        {
            return UI_In.GetViewportHeight();
        }
        public double GetOverflowWidth()
        {
            return UI_In.GetOverflowWidth();
        }
        public double GetOverflowHeight()
        {
            return UI_In.GetOverflowHeight();
        }
        /// <summary>
        /// This is the number of possible first-column positions, at least 1, so it can be used
        /// safely as a divisor. For example 100 columns with 8 visible gives 93, and scroll bar
        /// value = (X + VX) / 93.
        /// </summary>
        public int GetHiddenWidth()
        {
            return Math.Max(1, this.ItemProvider.XCount - VW + 1);
        }
        public int GetHiddenHeight()
        {
            // Row counterpart of GetHiddenWidth. For example 50 rows with VH 10 give 41, and 5
            // rows with VH 10 still give 1.
            return Math.Max(1, this.ItemProvider.YCount - VH + 1);
        }

        /// <summary>
        /// 滚动使指定的逻辑坐标进入视图
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ScrollIntoView(int x, int y)
        {
            ScrollIntoView(x, y, Enum_MVirStackNavigatePreferred.None);
        }
        public void ScrollIntoView(int x, int y, Enum_MVirStackNavigatePreferred preferred)
        {
            // The window tested is X up to X + VW - 1 and Y up to Y + VH - 1. Because VW and VH
            // bound it, created cells that are not visible count as outside.
            int v_X1 = X;
            int v_X2 = X + VW - 1;
            int v_Y1 = Y;
            int v_Y2 = Y + VH - 1;
            Enum_MVirStackNavigate v_E = Enum_MVirStackNavigate.None;
            // A target on the edge column counts as outside when that edge cell is only partly
            // shown, unless the preferred mode limits the move to the other axis.
            if (x < v_X1 || (x == v_X1 && !UI_In.IsX0Full() && preferred != Enum_MVirStackNavigatePreferred.VerticalAlignmentOnly))
            {
                v_E |= Enum_MVirStackNavigate.HorizontalAlignmentLeft;
            }
            if (y < v_Y1 || (y == v_Y1 && !UI_In.IsY0Full() && preferred != Enum_MVirStackNavigatePreferred.HorizontalAlignmentOnly))
            {
                v_E |= Enum_MVirStackNavigate.VerticalAlignmentUp;
            }
            if (x > v_X2 || (x == v_X2 && !UI_In.IsX1Full() && preferred != Enum_MVirStackNavigatePreferred.VerticalAlignmentOnly))
            {
                v_E |= Enum_MVirStackNavigate.HorizontalAlignmentRight;
            }
            if (y > v_Y2 || (y == v_Y2 && !UI_In.IsY1Full() && preferred != Enum_MVirStackNavigatePreferred.HorizontalAlignmentOnly))
            {
                v_E |= Enum_MVirStackNavigate.VerticalAlignmentDown;
            }
            if (v_E == Enum_MVirStackNavigate.None)
            {
                return;
            }
            // opposite directions cancel each other
            var v_Horizontal = Enum_MVirStackNavigate.HorizontalAlignmentLeft | Enum_MVirStackNavigate.HorizontalAlignmentRight;
            // Both bits on one axis arise only in degenerate windows, for example VW 1 with that
            // single column partly shown. The axis is then dropped rather than moved.
            if ((v_E & v_Horizontal) == v_Horizontal)
            {
                v_E &= ~v_Horizontal;
            }
            var v_Vertical = Enum_MVirStackNavigate.VerticalAlignmentUp | Enum_MVirStackNavigate.VerticalAlignmentDown;
            if ((v_E & v_Vertical) == v_Vertical)
            {
                v_E &= ~v_Vertical;
            }
            if (v_E == Enum_MVirStackNavigate.None)
            {
                return;
            }
            // A target already fully in view on both axes never creates a request. For example
            // with X 10 and VW 8, x 20 sets HorizontalAlignmentRight, and the next planning tick
            // sets Anim.DX to 20 - 17 = 3 cells.
            Navigate = new MVirStackNavigate() { E = v_E, X = x, Y = y, };
        }

        /// <summary>
        /// 滚动使指定的逻辑坐标居中
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ScrollCenter(int x, int y)
        {
            // Centering is requested on both axes whatever the current position. A target already
            // in the visible window gets a pixel distance from the inner panel instead of a cell
            // distance.
            Navigate = new MVirStackNavigate()
            {
                E = Enum_MVirStackNavigate.HorizontalAlignmentCenter | Enum_MVirStackNavigate.VerticalAlignmentCenter,
                X = x,
                Y = y,
            };
        }

        /// <summary>
        /// 进入鼠标跟随模式
        /// </summary>
        public void MouseFollowEnter()
        {
            // This replaces any current request. From then on every step tick rewrites the target
            // from the pointer until MouseFollowLeave removes the flag.
            Navigate = new MVirStackNavigate() { E = Enum_MVirStackNavigate.FollowMouse, };
        }

        /// <summary>
        /// 离开鼠标跟随模式
        /// </summary>
        public void MouseFollowLeave()
        {
            if (Navigate == null)
            {
                return;
            }
            // Only the follow bit is removed. A move already under way continues until the timer
            // finishes it.
            Navigate.E &= ~Enum_MVirStackNavigate.FollowMouse;
        }

        /// <summary>
        /// 布局助手
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="sz"></param>
        /// <returns></returns>
        public Size MeasureHelpH(IMVirStackHelpObject obj, Size sz)
        {
            // The layout helpers forward to the main inner panel only.
            return UI_In.MeasureHelpH(obj, sz);
        }
        public Size ArrangeHelpH(IMVirStackHelpObject obj, Size sz)
        {
            return UI_In.ArrangeHelpH(obj, sz);
        }
        public Size MeasureHelpV(IMVirStackHelpObject obj, Size sz)
        {
            return UI_In.MeasureHelpV(obj, sz);
        }
        public Size ArrangeHelpV(IMVirStackHelpObject obj, Size sz)
        {
            return UI_In.ArrangeHelpV(obj, sz);
        }


        #endregion


        #region Events

        /// <summary>
        /// Measured and Arranged are raised from the main panel's handlers, InsideSizeChanged from
        /// its size change, Scrolled from the timer, and MouseFollowed from follow mode.
        /// </summary>
        public event RoutedEventHandler Measured;
        public event RoutedEventHandler Arranged;
        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        public event MVirStackMouseFollowEventHandler MouseFollowed;
        public event MVirStackMouseFollowEventHandler MouseOverflowed;
        public event SizeChangedEventHandler InsideSizeChanged;
        public event RoutedEventHandler Scrolled;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // The timer runs only while the control is visible, and it is created again each
                // time it becomes visible.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    // enable event lisneting to TimerManager
                    if (App.MW != null)
                    {
                        // When App.MW exists, the timer is created through it and later handed
                        // back to DisposeDispatcherTimer. Otherwise a plain DispatcherTimer is
                        // created and is only stopped when the control is hidden.
                        timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    }
                    else
                    {
                        timer = new DispatcherTimer(DispatcherPriority.Normal);
                    }
                    // The interval is 10 ms. Because OnTimer alternates between planning and
                    // stepping, each phase runs at most every 20 ms.
                    timer.Interval = TimeSpan.FromMilliseconds(10);
                    timer.Tick += OnTimer;
                    timer.Start();
                }
                else if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    // disable event lisneting to TimerManager
                    if (App.MW != null)
                    {
                        App.MW.DisposeDispatcherTimer(timer);
                    }
                    else if (timer != null)
                    {
                        timer.Stop();
                    }
                    timer = null;
                }
            }
            // DependencyPropertyChanged is raised for every property change of the control, after
            // the timer handling.
            DependencyPropertyChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Each tick first checks for scroll bar flicker and raises Scrolled if a bar value
        /// changed. Then, unless a lock is held, it alternates: one tick steps the animation and
        /// follow mode, the next plans Anim from Navigate and clears finished requests.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            {
                // Every 10 ticks the count of scroll bar visibility flips is checked. Three or
                // more flips in that window means the bars are toggling back and forth, so both
                // are collapsed and the counters start over.
                scrollvischange_time++;
                if (scrollvischange_time >= 10)
                {
                    if (scrollvischange_total >= 3)
                    {
                        // Because the user is moving his mouse at high frequency toggling,
                        // We force the scroll bar's visibility to closed
                        SB_H.Visibility = Visibility.Collapsed;
                        SB_V.Visibility = Visibility.Collapsed;
                    }
                    scrollvischange_time = 0;
                    scrollvischange_total = 0;
                }
            }
            // Scrolled is raised from the timer, not from the scroll bar handler. Several value
            // changes between ticks therefore produce a single event.
            if (isscrollchanged)
            {
                isscrollchanged = false;
                Scrolled?.Invoke(this, new RoutedEventArgs());
            }

            // use locker
            if (isviewportchanging || isscrollchanging)
            {
                // A tick that finds a lock held skips the animation entirely. timertick is not
                // flipped, so the same phase runs on the next free tick.
                return;
            }
            // Setting this flag makes the X, Y, VX and VY change handlers and the scroll bar
            // handlers skip their own scroll bar sync while the animation writes those properties.
            // The animation sets the scroll bar value itself.
            isscrollchanging = true;


            // iter on
            if (timertick == 1)
            {
                timertick = 0;


                // update transform even if there isnot doing Navigate
                if (!IsHorizontalNevigateDisabled && Anim != null && Anim.DX != 0)
                {
                    // normalize first
                    double v_X = X + VX;

                    // calculate next step
                    double v_DX = Math.Abs(Anim.DX);
                    // Step size shrinks as the remaining distance shrinks: above 20 it moves
                    // distance minus 15, between 1 and 20 it moves the square root, below 1 it
                    // moves half. For example a remaining 100 moves 85, then 15 leaves 3.87 steps,
                    // and so on. The clamps below keep each step at least 0.005 so the animation
                    // ends, and never past the remaining distance so it does not overshoot.
                    v_DX = v_DX > 20 ? v_DX - 15 : v_DX > 1 ? Math.Sqrt(v_DX) : v_DX / 2;
                    v_DX *= Anim.DX < 0 ? -1 : 1;
                    // For example DX -0.3 gives a step of -0.15, then -0.075 and so on. Near the
                    // end, the 0.005 floor and the clamp to the remaining distance bring DX to
                    // exactly 0.
                    if (Anim.DX < 0)
                    {
                        v_DX = Math.Min(v_DX, -0.005);
                        v_DX = Math.Max(v_DX, Anim.DX);
                    }
                    else
                    {
                        v_DX = Math.Max(v_DX, 0.005);
                        v_DX = Math.Min(v_DX, Anim.DX);
                    }

                    // update latest
                    if (Anim.IsXActual)
                    {
                        // In pixel mode the step is measured against the first cell's width, or
                        // against the overflow width once the last column is visible. This is the
                        // width UpdatePadding scales VX by, except that IsSoftDisabled is not
                        // applied here.
                        double v_W = UI_In.GetFirstWidth();
                        if (!(ItemProvider is IMVirStackActualSizer) && X + VW >= this.ItemProvider.XCount)
                        {
                            v_W = UI_In.GetOverflowWidth();
                        }

                        // Actual (pixel) mode moving left: VX is the fraction of the first cell
                        // already scrolled past, so v_W * VX is how many pixels can still be taken
                        // from it. A larger step uses up that part, steps X back one cell and sets
                        // VX to 1; the leftover stays in Anim.DX for the next tick.
                        if (v_DX < 0)
                        {
                            // For example v_W 60, VX 0.25 and a step of -20: only 15 px are left
                            // in this cell, so 15 is added back to DX, X goes back one cell and VX
                            // becomes 1. The next tick continues inside that cell.
                            if (-v_DX > v_W * VX)
                            {
                                if (X <= 0)
                                { // already in edge we finish the move
                                    VX = 0;
                                    Anim.DX = 0;
                                    if (Navigate != null)
                                    {
                                        Navigate.E &= ~(Enum_MVirStackNavigate.HorizontalMask);
                                        if (Navigate.E == 0)
                                        {
                                            Navigate = null;
                                        }
                                    }
                                }
                                else
                                { // we do the move to left offset
                                    Anim.DX += v_W * VX;
                                    X--;
                                    VX = 1;
                                }
                            }
                            else
                            { // we do the move
                                Anim.DX -= v_DX;
                                // A step that fits inside the scrolled part only moves VX. For
                                // example -10 px with v_W 60 lowers VX by about 0.167.
                                VX += v_DX / v_W;
                            }
                        }
                        else
                        {
                            // Actual mode moving right: v_W * (1 - VX) is the rest of the current
                            // first cell. A step larger than that moves X forward one cell with VX
                            // reset to 0, unless the last cell is already in view, where the move
                            // ends.
                            if (v_DX > v_W * (1 - VX))
                            {
                                // X + VW reaching XCount means the last column is already visible,
                                // so stepping into the next cell would scroll past the end.
                                if (X + VW >= this.ItemProvider.XCount)
                                {
                                    // With an actual sizer the end position is computed exactly.
                                    // The offset ExtendWidth minus the inner width is split into
                                    // the cell index that holds it and the fraction within that
                                    // cell.
                                    if (ItemProvider is IMVirStackActualSizer v_Actual)
                                    {
                                        double v_WX = (v_Actual.ExtendWidth - this.GD_In.ActualWidth);
                                        v_WX = Math.Max(v_WX, 0);
                                        int v_X2 = v_Actual.GetIndexOfX(v_WX);
                                        double v_Left = v_Actual.GetLeft(v_X2);
                                        double v_Width = v_Actual.GetWidth(v_X2);
                                        X = v_X2;
                                        // For example ExtendWidth 2000 and an inner width of 500
                                        // give 1500 px. If that offset lies in a cell starting at
                                        // 1480 with width 40, X becomes that cell and VX becomes
                                        // 0.5.
                                        VX = (v_WX - v_Left) / v_Width;
                                    }
                                    else
                                    { // we will stop the move
                                        // Without an actual sizer the end is the last first cell
                                        // fully scrolled, VX 1, which UpdatePadding turns into the
                                        // overflow shift.
                                        VX = 1;
                                    }
                                    Anim.DX = 0;
                                    if (Navigate != null)
                                    {
                                        Navigate.E &= ~(Enum_MVirStackNavigate.HorizontalMask);
                                        if (Navigate.E == 0)
                                        {
                                            Navigate = null;
                                        }
                                    }
                                }
                                else
                                { // we do the move to right offset
                                    // For example v_W 60, VX 0.75 and a step of 20: only 15 px
                                    // remain in this cell, so DX drops by 15, X moves forward one
                                    // cell and VX restarts at 0.
                                    Anim.DX -= v_W * (1 - VX);
                                    X++;
                                    VX = 0;
                                }
                            }
                            else
                            { // we do the move
                                Anim.DX -= v_DX;
                                VX += v_DX / v_W;
                            }
                        }
                    }
                    else
                    {
                        // update each
                        double v_NX = v_X + v_DX;
                        // Cell mode: the fractional position X + VX moves by the step and is split
                        // back into a whole column and a fraction. For example 12.8 + 0.6 = 13.4
                        // gives X 13 and VX 0.4.
                        int v_X2 = (int)v_NX;
                        double v_VX = (v_NX - v_X2);

                        int v_HiddenWidth = GetHiddenWidth();
                        // Reaching the start or the end stops the animation and clears only the
                        // horizontal bits of Navigate. Navigate is dropped once no bits remain.
                        if (v_X2 < 0 || v_VX < 0)
                        {
                            v_X2 = 0;
                            v_VX = 0;
                            Anim.DX = 0;
                            if (Navigate != null)
                            {
                                Navigate.E &= ~(Enum_MVirStackNavigate.HorizontalMask);
                                if (Navigate.E == 0)
                                {
                                    Navigate = null;
                                }
                            }
                        }
                        else if (v_X2 >= v_HiddenWidth)
                        {
                            // The last valid first column is v_HiddenWidth - 1, which equals
                            // XCount - VW, held with VX 1. For example 100 columns and VW 8 stop
                            // at X 92 with VX 1.
                            v_X2 = v_HiddenWidth - 1;
                            v_VX = 1;
                            Anim.DX = 0;
                            if (Navigate != null)
                            {
                                Navigate.E &= ~(Enum_MVirStackNavigate.HorizontalMask);
                                if (Navigate.E == 0)
                                {
                                    Navigate = null;
                                }
                            }
                        }
                        else
                        {
                            Anim.DX -= v_DX;
                        }
                        // X and VX are written while isscrollchanging is set. OnXChanged therefore
                        // does nothing, and OnVXChanged only updates the padding and raises
                        // VXChanged. The bar is set directly on the next line instead.
                        X = v_X2;
                        VX = v_VX;

                        SB_H.Value = (X + VX) / v_HiddenWidth;
                    }

                    // update padding
                    UpdatePadding();
                }
                if (!IsVerticalNevigateDisabled && Anim != null && Anim.DY != 0)
                {
                    // y -> (y+!iy) . (vy+iy)
                    // y -> y,vy + (!iy)(1-vy) . (iy)vy

                    // normalize first
                    double v_Y = Y + VY;

                    // calculate next step
                    double v_DY = Math.Abs(Anim.DY);
                    // Same easing as the horizontal step: distance minus 15 above 20, square root
                    // between 1 and 20, half below 1, then clamped to at least 0.005 and at most
                    // the remaining distance.
                    v_DY = v_DY > 20 ? v_DY - 15 : v_DY > 1 ? Math.Sqrt(v_DY) : v_DY / 2;
                    v_DY *= Anim.DY < 0 ? -1 : 1;
                    if (Anim.DY < 0)
                    {
                        v_DY = Math.Min(v_DY, -0.005);
                        v_DY = Math.Max(v_DY, Anim.DY);
                    }
                    else
                    {
                        v_DY = Math.Max(v_DY, 0.005);
                        v_DY = Math.Min(v_DY, Anim.DY);
                    }

                    // update latest
                    if (Anim.IsYActual)
                    {
                        // The row height used for pixel steps is chosen the same way as the column
                        // width above.
                        double v_H = UI_In.GetFirstHeight();
                        if (!(ItemProvider is IMVirStackActualSizer) && Y + VH >= this.ItemProvider.YCount)
                        {
                            v_H = UI_In.GetOverflowHeight();
                        }

                        if (v_DY < 0)
                        {
                            // For example v_H 40, VY 0.5 and a step of -30: only 20 px remain
                            // above, so DY gains 20, Y goes back one row and VY becomes 1.
                            if (-v_DY > v_H * VY)
                            {
                                if (Y <= 0)
                                { // already in edge we finish the move
                                    VY = 0;
                                    Anim.DY = 0;
                                    if (Navigate != null)
                                    {
                                        Navigate.E &= ~(Enum_MVirStackNavigate.VerticalMask);
                                        if (Navigate.E == 0)
                                        {
                                            Navigate = null;
                                        }
                                    }
                                }
                                else
                                { // we do the move to left offset
                                    Anim.DY += v_H * VY;
                                    Y--;
                                    VY = 1;
                                }
                            }
                            else
                            { // we do the move
                                Anim.DY -= v_DY;
                                VY += v_DY / v_H;
                            }
                        }
                        else
                        {
                            if (v_DY > v_H * (1 - VY))
                            {
                                if (Y + VH >= this.ItemProvider.YCount)
                                {
                                    if (ItemProvider is IMVirStackActualSizer v_Actual)
                                    {
                                        double v_HY = (v_Actual.ExtendHeight - this.GD_In.ActualHeight);
                                        v_HY = Math.Max(v_HY, 0);
                                        int v_Y2 = v_Actual.GetIndexOfY(v_HY);
                                        double v_Top = v_Actual.GetTop(v_Y2);
                                        double v_Height = v_Actual.GetHeight(v_Y2);
                                        Y = v_Y2;
                                        VY = (v_HY - v_Top) / v_Height;
                                    }
                                    else
                                    { // we will stop the move
                                        VY = 1;
                                    }
                                    Anim.DY = 0;
                                    if (Navigate != null)
                                    {
                                        Navigate.E &= ~(Enum_MVirStackNavigate.VerticalMask);
                                        if (Navigate.E == 0)
                                        {
                                            Navigate = null;
                                        }
                                    }
                                }
                                else
                                { // we do the move to right offset
                                    Anim.DY -= v_H * (1 - VY);
                                    Y++;
                                    VY = 0;
                                }
                            }
                            else
                            { // we do the move
                                Anim.DY -= v_DY;
                                VY += v_DY / v_H;
                            }
                        }
                    }
                    else
                    {
                        // update each
                        double v_NY = v_Y + v_DY;
                        // For example Y 5, VY 0.9 and a step of 0.3 give 6.2, so Y becomes 6 and
                        // VY becomes 0.2.
                        int v_Y2 = (int)v_NY;
                        double v_VY = (v_NY - v_Y2);

                        int v_HiddenHeight = GetHiddenHeight();
                        // Unlike the horizontal branch, Navigate is not set to null here even when
                        // E becomes 0. The even-tick cleanup removes it later.
                        if (v_Y2 < 0 || v_VY < 0)
                        {
                            v_Y2 = 0;
                            v_VY = 0;
                            Anim.DY = 0;
                            if (Navigate != null)
                            {
                                Navigate.E &= ~(Enum_MVirStackNavigate.VerticalMask);
                            }
                        }
                        else if (v_Y2 >= v_HiddenHeight)
                        {
                            // For example 50 rows with VH 10 stop at Y 40 with VY 1.
                            v_Y2 = v_HiddenHeight - 1;
                            v_VY = 1;
                            Anim.DY = 0;
                            if (Navigate != null)
                            {
                                Navigate.E &= ~(Enum_MVirStackNavigate.VerticalMask);
                            }
                        }
                        else
                        {
                            Anim.DY -= v_DY;
                        }
                        Y = v_Y2;
                        VY = v_VY;

                        SB_V.Value = (Y + VY) / v_HiddenHeight;
                    }

                    // update padding
                    UpdatePadding();
                }
                // Follow mode recomputes the target from the mouse every odd tick. A pointer
                // before the viewport aims 4 cells back, one past the end aims 3 cells beyond it,
                // and one inside aims at the cell under the pointer.
                if (Navigate != null && (Navigate.E & Enum_MVirStackNavigate.FollowMouse) != 0)
                { // mouse dynamic updat the transform data while the follow mode alive
                    Enum_MVirStackNavigate v_Flags = Enum_MVirStackNavigate.FollowMouse;

                    // update navigation param
                    Point v_Current = MouseExtension.GetPosition(BD_In);
                    // hit testing
                    double v_W = UI_In.GetFirstWidth();
                    double v_H = UI_In.GetFirstHeight();
                    if (IsSoftDisabled)
                    {
                        v_W = v_H = 0;
                    }
                    // This repeats the offset calculation in UpdatePadding, so the pointer
                    // position is mapped into the same shifted coordinates the inner panel is
                    // drawn in.
                    if (!(ItemProvider is IMVirStackActualSizer))
                    {
                        if (X + VW >= this.ItemProvider.XCount)
                        {
                            v_W = UI_In.GetOverflowWidth();
                        }
                        if (Y + VH >= this.ItemProvider.YCount)
                        {
                            v_H = UI_In.GetOverflowHeight();
                        }
                    }
                    double b_X = v_W * VX;
                    double b_Y = v_H * VY;
                    int v_X, v_Y, v_X2, v_Y2;
                    double v_X3, v_Y3;
                    // HitTest gives the cell under the pointer. OverflowTest gives the overflow
                    // counts on each axis, which are read further down.
                    UI_In.HitTest(new Point(v_Current.X + b_X, v_Current.Y + b_Y), out v_X, out v_Y, out v_X3, out v_Y3);
                    UI_In.OverflowTest(new Point(v_Current.X + b_X, v_Current.Y + b_Y), out v_X2, out v_Y2);
                    // test X
                    if (v_X < X)
                    {
                        // For example with X 10 the target becomes column 6, and with X 2 it is
                        // clamped to 0.
                        v_Flags |= Enum_MVirStackNavigate.HorizontalAlignmentLeft;
                        // because we shall not using v_X as overflow index, 
                        // because we consumed(v_X,v_Y,v_X2,v_Y2) as sum
                        Navigate.X = Math.Max(X - (v_X < X ? 4 : 1), 0);
                    }
                    else if (v_X >= X + VW)
                    {
                        v_Flags |= Enum_MVirStackNavigate.HorizontalAlignmentRight;
                        // For example X 10, VW 8 and 100 columns aim at column 21. Near the end
                        // the target is clamped to XCount - 1.
                        Navigate.X = Math.Min(X + VW + (v_X >= X + VW ? 3 : 0), this.ItemProvider.XCount - 1);
                    }
                    else
                    {
                        // Inside the window the target is the column under the pointer, and no
                        // horizontal alignment bit is set.
                        Navigate.X = v_X;
                    }
                    // test Y
                    if (v_Y < Y)
                    {
                        v_Flags |= Enum_MVirStackNavigate.VerticalAlignmentUp;
                        // because we shall not using v_Y as overflow index, 
                        // because we consumed(v_X,v_Y,v_X2,v_Y2) as sum
                        Navigate.Y = Math.Max(Y - (v_Y < Y ? 4 : 1), 0);
                    }
                    else if (v_Y >= Y + VH)
                    {
                        v_Flags |= Enum_MVirStackNavigate.VerticalAlignmentDown;
                        Navigate.Y = Math.Min(Y + VH + (v_Y >= Y + VH ? 3 : 0), this.ItemProvider.YCount - 1);
                    }
                    else
                    {
                        Navigate.Y = v_Y;
                    }

                    // finish updating
                    Navigate.E = v_Flags;
                    // The event reports the pointer's cell, which may lie beyond the created
                    // window. The navigation target stays as computed above.
                    int v_MX = Navigate.X;
                    int v_MY = Navigate.Y;
                    // A positive overflow count from OverflowTest means the pointer is beyond the
                    // last created cell. The reported index then continues past the viewport, for
                    // example X 10, VW 5 and overflow 2 give 16.
                    if (v_X2 > 0)
                    {
                        v_MX = X + VW + v_X2 - 1;
                    }
                    if (v_Y2 > 0)
                    {
                        v_MY = Y + VH + v_Y2 - 1;
                    }
                    MouseFollowed?.Invoke(this, new MVirStackMouseFollowEventArgs(v_MX, v_MY));
                }
            }
            else
            {
                // Planning tick: distances are recomputed from Navigate each time, so a target
                // changed since the last step, as in follow mode, takes effect here. Wheel
                // requests are skipped because OnMouseWheel has already set Anim.DY.
                timertick = 1;


                // solve all of the Navigate even
                if (!IsHorizontalNevigateDisabled && Navigate != null && (Navigate.E & Enum_MVirStackNavigate.MouseWheel) == 0)
                {
                    if (Anim == null)
                    {
                        Anim = new MVirStackViewportAnimation();
                    }
                    // Only one horizontal mode is planned per tick, tested in the order left,
                    // right, center.
                    if ((Navigate.E & Enum_MVirStackNavigate.HorizontalAlignmentLeft) != 0)
                    {
                        // we shall bring the element up here
                        int v_X = X;
                        int v_X2 = X + VW - 1;
                        // For a target outside the viewport the distance is in whole cells
                        // (IsXActual false). For a target inside it, the inner panel supplies a
                        // pixel distance (IsXActual true).
                        if (Navigate.X < v_X || Navigate.X > v_X2)
                        {
                            // For example X 10 and target 4 give DX -6 cells.
                            Anim.DX = Navigate.X - v_X;
                            Anim.IsXActual = false;
                        }
                        else if (Navigate.X == v_X)
                        {
                            // The target is already the first column; only its partly hidden
                            // fraction VX has to be scrolled back.
                            Anim.DX = -VX;
                            Anim.IsXActual = false;
                        }
                        else
                        {
                            // Inside the window, the inner panel receives the target's column
                            // relative to X and the flags, and its result is used as a pixel
                            // distance.
                            Anim.DX = UI_In.GetNavigateWidth(Navigate.X - X, Navigate.E);
                            Anim.IsXActual = true;
                        }
                    }
                    else if ((Navigate.E & Enum_MVirStackNavigate.HorizontalAlignmentRight) != 0)
                    {
                        // we shall bring the element up here
                        int v_X = X;
                        int v_X2 = X + VW - 1;
                        if (Navigate.X < v_X || Navigate.X > v_X2)
                        {
                            // For a right-aligned target outside the window, the distance counts
                            // from the last visible column. For example window 10 to 17 and target
                            // 30 give DX 13.
                            Anim.DX = Navigate.X - v_X2;
                            Anim.IsXActual = false;
                        }
                        else
                        {
                            Anim.DX = UI_In.GetNavigateWidth(Navigate.X - X, Navigate.E);
                            Anim.IsXActual = true;
                        }
                    }
                    else if ((Navigate.E & Enum_MVirStackNavigate.HorizontalAlignmentCenter) != 0)
                    {
                        // we shall bring the element up here
                        int v_X = X;
                        int v_X2 = X + VW - 1;
                        // v_X3 is about how many cells fit across. Half of that is added so the
                        // target ends near the middle: for target 50 with viewport X 10..19 and 8
                        // cells across, DX = 50 - 19 + 4 = 35.
                        double v_X3 = UI_In.ActualWidth / this.ItemProvider.ItemWidth;
                        if (Navigate.X < v_X)
                        {
                            // For example target 2 with X 10 and 8 cells across gives DX 2 - 10 -
                            // 4 = -12.
                            Anim.DX = Navigate.X - v_X - (v_X3 / 2);
                            Anim.IsXActual = false;
                        }
                        else if (Navigate.X > v_X2)
                        {
                            Anim.DX = Navigate.X - v_X2 + (v_X3 / 2);
                            Anim.IsXActual = false;
                        }
                        else
                        {
                            Anim.DX = UI_In.GetNavigateWidth(Navigate.X - X, Navigate.E);
                            Anim.IsXActual = true;
                        }
                    }
                }
                // Vertical planning works the same way as the horizontal one, using rows, VH,
                // ItemHeight and GetNavigateHeight.
                if (!IsVerticalNevigateDisabled && Navigate != null && (Navigate.E & Enum_MVirStackNavigate.MouseWheel) == 0)
                {
                    if (Anim == null)
                    {
                        Anim = new MVirStackViewportAnimation();
                    }
                    if ((Navigate.E & Enum_MVirStackNavigate.VerticalAlignmentUp) != 0)
                    {
                        // we shall bring the element up here
                        int v_Y = Y;
                        int v_Y2 = Y + VH - 1;
                        if (Navigate.Y < v_Y || Navigate.Y > v_Y2)
                        {
                            // For example Y 20 and target 12 give DY -8 rows.
                            Anim.DY = Navigate.Y - v_Y;
                            Anim.IsYActual = false;
                        }
                        else if (Navigate.Y == v_Y)
                        {
                            Anim.DY = -VY;
                            Anim.IsYActual = false;
                        }
                        else
                        {
                            Anim.DY = UI_In.GetNavigateHeight(Navigate.Y - Y, Navigate.E);
                            Anim.IsYActual = true;
                        }
                    }
                    else if ((Navigate.E & Enum_MVirStackNavigate.VerticalAlignmentDown) != 0)
                    {
                        // we shall bring the element up here
                        int v_Y = Y;
                        int v_Y2 = Y + VH - 1;
                        if (Navigate.Y < v_Y || Navigate.Y > v_Y2)
                        {
                            // For example window 20 to 29 and target 35 give DY 6 rows.
                            Anim.DY = Navigate.Y - v_Y2;
                            Anim.IsYActual = false;
                        }
                        else
                        {
                            Anim.DY = UI_In.GetNavigateHeight(Navigate.Y - Y, Navigate.E);
                            Anim.IsYActual = true;
                        }
                    }
                    else if ((Navigate.E & Enum_MVirStackNavigate.VerticalAlignmentCenter) != 0)
                    {
                        // we shall bring the element up here
                        int v_Y = Y;
                        int v_Y2 = Y + VH - 1;
                        double v_Y3 = UI_In.ActualHeight / this.ItemProvider.ItemHeight;
                        if (Navigate.Y < v_Y)
                        {
                            Anim.DY = Navigate.Y - v_Y - (v_Y3 / 2);
                            Anim.IsYActual = false;
                        }
                        else if (Navigate.Y > v_Y2)
                        {
                            Anim.DY = Navigate.Y - v_Y2 + (v_Y3 / 2);
                            Anim.IsYActual = false;
                        }
                        else
                        {
                            Anim.DY = UI_In.GetNavigateHeight(Navigate.Y - Y, Navigate.E);
                            Anim.IsYActual = true;
                        }
                    }
                }
                // A finished navigation (remaining distance at most 0.001 on every requested axis)
                // clears both Anim and Navigate. Follow and wheel modes are left running.
                if (Navigate != null && Anim != null && (Navigate.E & Enum_MVirStackNavigate.FollowMouse) == 0 && (Navigate.E & Enum_MVirStackNavigate.MouseWheel) == 0)
                {
                    // An axis whose bits are already cleared counts as done. The 0.001 threshold
                    // absorbs leftovers from the floating-point steps.
                    if ((Navigate.E & Enum_MVirStackNavigate.HorizontalMask) == 0 || Math.Abs(Anim.DX) <= 0.001)
                        if ((Navigate.E & Enum_MVirStackNavigate.VerticalMask) == 0 || Math.Abs(Anim.DY) <= 0.001)
                        {
                            Anim = null;
                            Navigate = null;
                        }
                }
                // Without a Navigate, Anim is never kept. A wheel scroll therefore ends once a
                // later tick sees Navigate cleared.
                if (Navigate == null)
                {
                    Anim = null;
                }
            }


            // unlock
            isscrollchanging = false;
        }


        #region 视口调整

        /// <summary>
        /// 渲染区域的变更
        /// </summary>
        /// <param name="sz"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            // On every size change the control is clipped to its new bounds, so nothing the
            // shifted panels draw outside them is shown. Then Resize rebuilds W and H for the new
            // size.
            base.OnRenderSizeChanged(sz);

            // 待机优化
            this.Clip = new RectangleGeometry(new Rect(sz.NewSize));

            // 视口调整
            Resize();
        }

        /// <summary>
        /// 处理鼠标滚轮事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Each wheel event replaces Navigate with a wheel request and sets Anim.DY directly.
            // Step ticks then move toward that distance.
            base.OnMouseWheel(e);
            if (this.ItemProvider == null)
            {
                return;
            }
            // The wheel scrolls only when the vertical bar is shown. A bar hidden by content that
            // fits or by the disabled flag ignores the wheel.
            if (SB_V?.IsVisible != true)
            {
                return;
            }

            // calculate how to move it
            if (this.ItemProvider is IMVirStackActualSizer)
            {
                // In WPF, e.Delta is positive when the wheel turns away from the user, so
                // subtracting it scrolls up.
                double v_MaxY = ((IMVirStackActualSizer)this.ItemProvider).ExtendHeight;
                v_MaxY = v_MaxY - GD_In.ActualHeight;
                v_MaxY = Math.Max(v_MaxY, 1);
                // Pixel mode: the target is the current offset minus the wheel delta, clamped to
                // 0..max. For example a value of 0.5 with max 1000 and delta 120 moves from 500 to
                // 380, so DY = -120.
                double v_NY = SB_V.Value * v_MaxY;
                double v_NY2 = v_NY - e.Delta;
                v_NY2 = Math.Max(v_NY2, 0);
                v_NY2 = Math.Min(v_NY2, v_MaxY);
                // An existing Anim is reused, so its DX is kept while DY is replaced by the new
                // wheel distance.
                if (Anim == null)
                {
                    Anim = new MVirStackViewportAnimation();
                }
                Anim.DY = v_NY2 - v_NY;
                Anim.IsYActual = true;
                Navigate = new MVirStackNavigate() { E = Enum_MVirStackNavigate.MouseWheel, };
            }
            else
            {
                double v_YY = Y + VY;
                // Logical mode: the delta is converted to rows with ItemHeight. For example delta
                // 120 with 40 px rows moves 3 rows up.
                double v_YY2 = v_YY - e.Delta / this.ItemProvider.ItemHeight;
                int v_VH = GetHiddenHeight();
                v_YY2 = Math.Max(v_YY2, 0);
                // The upper clamp is the count of positions from GetHiddenHeight. For example 50
                // rows and VH 10 allow at most 41.
                v_YY2 = Math.Min(v_YY2, v_VH);
                if (Anim == null)
                {
                    Anim = new MVirStackViewportAnimation();
                }
                // DY is measured from the current fractional row, so a second wheel event before
                // the first finishes starts from where the animation has reached, not from the
                // earlier target.
                Anim.DY = v_YY2 - v_YY;
                Anim.IsYActual = false;
                Navigate = new MVirStackNavigate() { E = Enum_MVirStackNavigate.MouseWheel, };
            }
        }



        /// <summary>
        /// 处理数据源发生的更新
        /// </summary>
        private void OnItemProviderContentChanged(object sender, MVirStackEventArgs e)
        {
            // update by clearly reset
            Resize();
        }



        /// <summary>
        /// 处理X轴滚动条
        /// </summary>
        private void SB_H_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While the bar is disabled, value changes are ignored entirely and isscrollchanged is
            // not set, so no Scrolled event follows.
            if (IsHorizontalScrollDisabled)
            {
                return;
            }
            // update the scroll bar
            if (!isviewportchanging && !isscrollchanging)
            {
                // lock
                isscrollchanging = true;

                if (this.ItemProvider is IMVirStackActualSizer v_Actual)
                {
                    double v_MaxWidth = (v_Actual.ExtendWidth - this.GD_In.ActualWidth);
                    v_MaxWidth = Math.Max(v_MaxWidth, 1);
                    // The bar value from 0 to 1 times the scrollable pixel range gives a pixel
                    // offset, which is split into the cell that contains it and the fraction
                    // inside. For example 0.5 of 1500 px in a cell starting at 740 with width 40
                    // gives VX 0.25.
                    double v_NX = e.NewValue * v_MaxWidth;
                    int v_X2 = v_Actual.GetIndexOfX(v_NX); // _.X
                    double v_Left = v_Actual.GetLeft(v_X2);
                    double v_Width = v_Actual.GetWidth(v_X2);
                    // The cell width is clamped to at least 1 so a zero-width cell cannot divide
                    // by zero.
                    v_Width = Math.Max(v_Width, 1);
                    double v_VX = (v_NX - v_Left) / v_Width; // _.VX

                    // Acknowledgements
                    X = v_X2;
                    VX = v_VX;
                }
                else
                {
                    int v_HiddenWidth = GetHiddenWidth();

                    // Value times the number of positions is split into first column and fraction.
                    // A value of exactly 1 would give an index one past the end, so it is mapped
                    // to the last position with VX 1.
                    double v_X = e.NewValue * v_HiddenWidth;
                    // For example 93 positions and value 0.5 give 46.5, so X 46 and VX 0.5. A
                    // value of 1 gives 93, which is mapped to X 92 and VX 1.
                    int v_LX = (int)v_X;
                    double v_VX = v_X - v_LX;

                    if (v_LX == v_HiddenWidth)
                    {
                        v_LX = v_HiddenWidth - 1;
                        v_VX = 1;
                    }

                    // Acknowledgements
                    X = v_LX;
                    VX = v_VX;
                }

                // Update padding
                UpdatePadding();


                // unlock
                isscrollchanging = false;
            }
            // This is set even when a lock kept the viewport from being updated. OnTimer turns it
            // into a single Scrolled event.
            isscrollchanged = true;
        }
        /// <summary>
        /// Vertical counterpart of SB_H_ValueChanged, with the same mapping applied to rows. In
        /// cell mode it also writes the resulting Y and VY to the trace output.
        /// </summary>
        private void SB_V_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsVerticalScrollDisabled)
            {
                return;
            }
            // update the scroll bar
            if (!isviewportchanging && !isscrollchanging)
            {
                // lock
                isscrollchanging = true;

                if (this.ItemProvider is IMVirStackActualSizer v_Actual)
                {
                    double v_MaxHeight = (v_Actual.ExtendHeight - this.GD_In.ActualHeight);
                    v_MaxHeight = Math.Max(v_MaxHeight, 1);
                    double v_NY = e.NewValue * v_MaxHeight;
                    int v_Y2 = v_Actual.GetIndexOfY(v_NY); // _.Y
                    double v_Top = v_Actual.GetTop(v_Y2);
                    double v_Height = v_Actual.GetHeight(v_Y2);
                    v_Height = Math.Max(v_Height, 1);
                    double v_VY = (v_NY - v_Top) / v_Height; // _.VY

                    // Acknowledgements
                    Y = v_Y2;
                    VY = v_VY;
                }
                else
                {
                    int v_HiddenHeight = GetHiddenHeight();

                    // For example with 41 positions, value 0.25 gives 10.25, so Y becomes 10 and
                    // VY becomes 0.25.
                    double v_Y = e.NewValue * v_HiddenHeight;
                    int v_LY = (int)v_Y;
                    double v_VY = v_Y - v_LY;

                    if (v_LY == v_HiddenHeight)
                    {
                        v_LY = v_HiddenHeight - 1;
                        v_VY = 1;
                    }

                    // Acknowledgements
                    Trace.WriteLine($"Vertical scrolling(Logical) : _y={v_LY} _vy={v_VY}");
                    Y = v_LY;
                    VY = v_VY;
                }

                // Update padding
                UpdatePadding();


                // unlock
                isscrollchanging = false;
            }
            isscrollchanged = true;
        }

        /// <summary>
        /// After each measure of the main panel, the visible counts are taken first, then both bars
        /// are updated, then GD_Out is remeasured if a bar flipped, then the padding is applied.
        /// Each step works from the values the step before it set.
        /// </summary>
        private void UI_In_Measured(object sender, RoutedEventArgs e)
        {
            // update logical by using visible
            UpdateVisualWidth();
            UpdateVisualHeight();
            UpdateVerticalScroll();
            UpdateHorizontalScroll();
            UpdateGridFromScroll();
            UpdatePadding();
            // flow
            Measured?.Invoke(this, e);
        }

        /// <summary>
        /// Only passes the main panel's arrange on to Arranged subscribers.
        /// </summary>
        private void UI_In_Arranged(object sender, RoutedEventArgs e)
        {
            Arranged?.Invoke(this, e);
        }

        /// <summary>
        /// Runs the same update sequence as UI_In_Measured and then raises InsideSizeChanged
        /// instead of Measured.
        /// </summary>
        private void UI_In_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // YES, it would group-calling twice time __MeasureOverride top and bottom
            // YES, it would group-calling twice time __ArrangeOverride left and right
            // update logical by using visible
            UpdateVisualWidth();
            UpdateVisualHeight();
            UpdateVerticalScroll();
            UpdateHorizontalScroll();
            UpdateGridFromScroll();
            UpdatePadding();

            InsideSizeChanged?.Invoke(this, e);
        }

        #endregion

        #endregion

        #endregion

    }
}
