/*
 * A horizontal ruler strip that hosts an SfcRulerHIn panel and keeps it in step with a column item
 * provider and the viewport's scroll state. Changing ItemProvider, or a Changed event from the
 * provider, rebuilds the panel through Reset. Changing X rotates the panel's ring of cells through
 * Move. Every property change ends in UpdateInnerMargin, which slides the panel left by the
 * fractional scroll. The panel lays itself out only through the SfcView found on Loaded, so layout
 * is invalidated again there. The clip reaches DashGridHeight below the ruler so the column lines
 * drawn there stay visible.
 */
using Draverio.Common.UI.VirStacks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Programs.SFCs.Rulers
{
    // @1 横向标尺
    public class SfcRulerH : UserControl
    {
        // @1-0 常用画刷
        public static readonly Brush Brush_Dash = new SolidColorBrush(Color.FromArgb(0xff, 160, 160, 160));
        /// <summary>
        /// Both brushes are frozen in the static constructor, so one instance can be shared by
        /// every ruler.
        /// </summary>
        public static readonly Brush Brush_Border = new SolidColorBrush(Color.FromArgb(0xff, 64, 64, 64));

        // @1-1 默认高度
        public static readonly double DefaultHeight = 24;

        // @1-2 容器属性定义
        public static readonly DependencyProperty ItemProviderProperty =
            DependencyProperty.Register
            (
                "ItemProvider",
                typeof(IMVirStackItemProvider),
                typeof(SfcRulerH),
                new PropertyMetadata(null, OnPropertyChanged_ItemProvider)
            );
        /// <summary>
        /// First logical column shown at the left edge; a change passes the old and new values to
        /// SfcRulerHIn.Move.
        /// </summary>
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register
            (
                "X",
                typeof(int),
                typeof(SfcRulerH),
                new PropertyMetadata(0, OnPropertyChanged_X)
            );
        /// <summary>
        /// Fraction of the first column scrolled out of view to the left; UpdateInnerMargin
        /// multiplies it by a cell width.
        /// </summary>
        public static readonly DependencyProperty VXProperty =
            DependencyProperty.Register
            (
                "VX",
                typeof(double),
                typeof(SfcRulerH),
                new PropertyMetadata(0.0, OnPropertyChanged_VX)
            );
        /// <summary>
        /// Number of columns in the viewport; here it only tells when X + VW reaches the provider's
        /// XCount.
        /// </summary>
        public static readonly DependencyProperty VWProperty =
            DependencyProperty.Register
            (
                "VW",
                typeof(int),
                typeof(SfcRulerH),
                new PropertyMetadata(0, OnPropertyChanged_VW)
            );
        /// <summary>
        /// Width used in place of the first cell's width for the margins once the viewport reaches
        /// the last column.
        /// </summary>
        public static readonly DependencyProperty OverflowWidthProperty =
            DependencyProperty.Register
            (
                "OverflowWidth",
                typeof(double),
                typeof(SfcRulerH),
                new PropertyMetadata(0.0, OnPropertyChanged_OverflowWidth)
            );
        /// <summary>
        /// Height of the column lines drawn below the ruler; the clip is extended down by the same
        /// amount.
        /// </summary>
        public static readonly DependencyProperty DashGridHeightProperty =
            DependencyProperty.Register
            (
                "DashGridHeight",
                typeof(double),
                typeof(SfcRulerH),
                new PropertyMetadata(0.0, OnPropertyChanged_DashGridHeight)
            );

        // @1-3 静态构造方法
        static SfcRulerH()
        {
            Brush_Dash.Freeze();
            Brush_Border.Freeze();
        }

        // @1-4 容器变量
        private SfcView parent;
        private SfcRulerHIn hin;

        // @1-5 构造方法
        public SfcRulerH()
        {
            hin = new SfcRulerHIn(this);
            Content = hin;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Left;
        }

        // @2 容器属性方法
        public IMVirStackItemProvider ItemProvider
        {
            get => (IMVirStackItemProvider)GetValue(ItemProviderProperty);
            set => SetValue(ItemProviderProperty, value);
        }
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnItemProviderChanged(e);
            }
        }
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old provider is unhooked before the new one is hooked, so a replaced provider no
            // longer triggers Reset on this ruler.
            if (e.OldValue is IMVirStackItemProvider)
            {
                ((IMVirStackItemProvider)e.OldValue).Changed -= OnItemProviderItemsSourceChanged;
            }
            if (e.NewValue is IMVirStackItemProvider)
            {
                ((IMVirStackItemProvider)e.NewValue).Changed += OnItemProviderItemsSourceChanged;
            }
            // Reset reloads every cell from the new provider starting at X, then the margin is
            // recomputed for the possibly changed column count.
            hin.Reset();
            UpdateInnerMargin();
        }
        private void OnItemProviderItemsSourceChanged(object sender, MVirStackEventArgs e)
        {
            hin.Reset();
            UpdateInnerMargin();
        }

        public int X
        {
            get => (int)GetValue(XProperty);
            set => SetValue(XProperty, value);
        }
        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnXChanged(e);
            }
        }
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            // Move reloads only the cells that scroll into view; the margin is then recomputed
            // against the new first cell.
            hin.Move((int)e.OldValue, (int)e.NewValue);
            UpdateInnerMargin();
        }

        public double VX
        {
            get => (double)GetValue(VXProperty);
            set => SetValue(VXProperty, value);
        }
        private static void OnPropertyChanged_VX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnVXChanged(e);
            }
        }
        protected virtual void OnVXChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public int VW
        {
            get => (int)GetValue(VWProperty);
            set => SetValue(VWProperty, value);
        }
        private static void OnPropertyChanged_VW(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnVWChanged(e);
            }
        }
        protected virtual void OnVWChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public double OverflowWidth
        {
            get => (double)GetValue(OverflowWidthProperty);
            set => SetValue(OverflowWidthProperty, value);
        }
        private static void OnPropertyChanged_OverflowWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnOverflowWidthChanged(e);
            }
        }
        protected virtual void OnOverflowWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }

        public double DashGridHeight
        {
            get => (double)GetValue(DashGridHeightProperty);
            set => SetValue(DashGridHeightProperty, value);
        }
        private static void OnPropertyChanged_DashGridHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcRulerH)
            {
                ((SfcRulerH)d).OnDashGridHeightChanged(e);
            }
        }
        protected virtual void OnDashGridHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            // The clip keeps the current width but extends down by DashGridHeight, so lines placed
            // below ActualHeight are not cut off.
            Clip = new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight + DashGridHeight));
            hin?.UpdateDashGridHeight();
        }

        /// <summary>
        /// Returns the SfcView found on load, not the logical parent. It is null before Loaded and
        /// after Unloaded, and SfcRulerHIn skips its custom layout while it is null.
        /// </summary>
        public SfcView Parent => parent;

        /// <summary>
        /// Declared with new, so only calls made through an SfcRulerH reference also invalidate the
        /// inner panel; calls through a base type reach only the base method.
        /// </summary>
        public new void InvalidateMeasure()
        {
            base.InvalidateMeasure();
            hin.InvalidateMeasure();
        }

        public new void InvalidateArrange()
        {
            base.InvalidateArrange();
            hin.InvalidateArrange();
        }

        // @2-6 更新内部偏移量
        protected void UpdateInnerMargin()
        {
            // With no provider or no first cell there is nothing to offset, and the existing
            // margin is left as it is.
            if (ItemProvider == null)
            {
                return;
            }
            SfcRulerItem first = hin?.First;
            if (first == null)
            {
                return;
            }
            // Example: a first cell 80 wide and VX 0.25 give margins of -20 left and -80 right,
            // moving the cells 20 to the left. The negative right margin lets the panel run one
            // cell past the ruler's right edge.
            double w = first.ActualWidth;
            // Once the viewport reaches the last column, OverflowWidth replaces the first cell's
            // width in both margins.
            if (X + VW >= ItemProvider.XCount)
            {
                w = OverflowWidth;
            }
            hin.Margin = new Thickness(-VX * w, 0, -w, 0);
        }

        // @2-7 获取单元格实际宽度
        public double GetUnitAcutalWidth(int i)
        {
            // Index i counts from the leftmost visible cell; the value is the width recorded by
            // the panel's last arrange pass, or 0 before any pass.
            return hin.GetUnitActualWidth(i);
        }

        // @5 载入/卸载方法
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The SfcView ancestor must be found before the panel can measure and arrange through
            // it, so the panel is reset and layout invalidated again here.
            parent = this.FindAncestor<SfcView>();
            hin.Reset();
            InvalidateMeasure();
            InvalidateArrange();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }

        // @6 重定位大小方法
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Size sz = sizeInfo.NewSize;
            // Rebuilds the clip for the new size and re-lays out the panel so its line positions
            // follow the new height.
            Clip = new RectangleGeometry(new Rect(0, 0, sz.Width, sz.Height + DashGridHeight));
            InvalidateMeasure();
            InvalidateArrange();
        }
    }
}
