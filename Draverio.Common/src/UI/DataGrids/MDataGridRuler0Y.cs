/*
 * Shows the vertical ruler of an MDataGrid: a clipped Canvas holding one MDataGridRulerPanel0Y,
 * whose recycled row views are rebound as the first visible row changes. The grid is looked up
 * among the ancestors when the control loads. Until then, UpdateInnerMargin does nothing and the
 * panel has no items to bind. Y drives the panel's Move, while VY, VH, FirstHeight, OverflowHeight
 * and IsSoftDisabled all feed UpdateInnerMargin, which shifts the panel up by a fraction of a row
 * height. When the grid's items change, the panel is reset and a further layout pass is scheduled
 * 200 ms later.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridRuler0Y : Canvas
    {
        /// <summary>
        /// Index of the first row shown. Each change passes the old and new values to the panel's
        /// Move, which rebinds one recycled view per row scrolled, and then the vertical offset is
        /// recomputed.
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.Register(
            nameof(Y),
            typeof(int),
            typeof(MDataGridRuler0Y),
            new PropertyMetadata(
                0,
                OnPropertyChanged_Y
                ));
        public int Y
        {
            get => (int)GetValue(YProperty);
            set => SetValue(YProperty, value);
        }
        static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnYChanged(e); }
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            panel.Move((int)e.OldValue, (int)e.NewValue);
            UpdateInnerMargin();
        }
        /// <summary>
        /// Fractional scroll within the first row. UpdateInnerMargin multiplies it by the chosen
        /// row height to get the panel's upward offset.
        /// </summary>
        public static readonly DependencyProperty VYProperty = DependencyProperty.Register(
            nameof(VY),
            typeof(double),
            typeof(MDataGridRuler0Y),
            new PropertyMetadata(
                0d,
                OnPropertyChanged_VY
                ));
        public double VY
        {
            get => (double)GetValue(VYProperty);
            set => SetValue(VYProperty, value);
        }
        static void OnPropertyChanged_VY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnVYChanged(e); }
        protected virtual void OnVYChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Number of rows treated as visible. It bounds the indexer and, together with Y, decides
        /// when the last item has been reached.
        /// </summary>
        public static readonly DependencyProperty VHProperty = DependencyProperty.Register(
            nameof(VH),
            typeof(int),
            typeof(MDataGridRuler0Y),
            new PropertyMetadata(
                0,
                OnPropertyChanged_VH
                ));
        public int VH
        {
            get => (int)GetValue(VHProperty);
            set => SetValue(VHProperty, value);
        }
        static void OnPropertyChanged_VH(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnVHChanged(e); }
        protected virtual void OnVHChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Row height scaled by VY while the view has not reached the end of the items.
        /// </summary>
        public static readonly DependencyProperty FirstHeightProperty = DependencyProperty.Register(
             nameof(FirstHeight),
             typeof(double),
             typeof(MDataGridRuler0Y),
             new PropertyMetadata(
                 0d,
                 OnPropertyChanged_FirstHeight
                 ));
        public double FirstHeight
        {
            get => (double)GetValue(FirstHeightProperty);
            set => SetValue(FirstHeightProperty, value);
        }
        static void OnPropertyChanged_FirstHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnFirstHeightChanged(e); }
        protected virtual void OnFirstHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Height used in place of FirstHeight once Y + VH reaches the item count. A change also
        /// redraws the clip.
        /// </summary>
        public static readonly DependencyProperty OverflowHeightProperty = DependencyProperty.Register(
             nameof(OverflowHeight),
             typeof(double),
             typeof(MDataGridRuler0Y),
             new PropertyMetadata(
                 0d,
                 OnPropertyChanged_OverflowHeight
                 ));
        public double OverflowHeight
        {
            get => (double)GetValue(OverflowHeightProperty);
            set => SetValue(OverflowHeightProperty, value);
        }
        static void OnPropertyChanged_OverflowHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnOverflowHeightChanged(e); }
        protected virtual void OnOverflowHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
            UpdateClip();
        }
        /// <summary>
        /// When true and the view is not at the end, the offset collapses to zero whatever VY is.
        /// </summary>
        public static readonly DependencyProperty IsSoftDisabledProperty = DependencyProperty.Register(
             nameof(IsSoftDisabled),
             typeof(bool),
             typeof(MDataGridRuler0Y),
             new PropertyMetadata(
                default(bool),
                 OnPropertyChanged_IsSoftDisabled
                 ));
        public bool IsSoftDisabled
        {
            get => (bool)GetValue(IsSoftDisabledProperty);
            set => SetValue(IsSoftDisabledProperty, value);
        }
        static void OnPropertyChanged_IsSoftDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRuler0Y target) target.OnIsSoftDisabledChanged(e); }
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
            UpdateClip();
        }

        /// <summary>
        /// Grid found by OnLoaded. While it is null, UpdateInnerMargin returns early and
        /// RulerItemTemplate yields null.
        /// </summary>
        private MDataGrid parent;
        private MDataGridRulerPanel0Y panel;

        public MDataGridRuler0Y()
        {
            panel = new MDataGridRulerPanel0Y(this);
            panel.SizeChanged += Panel_SizeChanged;
            Children.Add(panel);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Returns the located grid, hiding the element's logical Parent when accessed through this
        /// type.
        /// </summary>
        public MDataGrid Parent => parent;
        public MDataGridRulerPanel0Y Panel => panel;
        public ControlTemplate RulerItemTemplate => parent?.Template0Y;
        /// <summary>
        /// Maps an absolute row to its recycled view, or to null outside [Y, Y + VH). For example,
        /// with Y = 10 and VH = 5, row 12 gives the panel's element at offset 2.
        /// </summary>
        public MDataGridView0Y this[int y]
        {
            get
            {
                if (y < Y || y >= Y + VH) return null;
                return panel[y - Y] as MDataGridView0Y;
            }
        }
        public void InvalidateMeasureArrange()
        {
            panel?.InvalidateMeasure();
            panel?.InvalidateArrange();
        }
        /// <summary>
        /// Picks the row height to scale by, with later rules winning: FirstHeight, then 0 if
        /// soft-disabled, then OverflowHeight at the end unless soft-disabled. With VY = 0.5 and
        /// FirstHeight = 20, the panel sits at top -10. With Y = 90, VH = 10 and 100 items, 100
        /// &gt;= 100, so OverflowHeight is used instead.
        /// </summary>
        internal void UpdateInnerMargin()
        {
            if (parent == null) return;
            double first = FirstHeight;
            if (IsSoftDisabled) first = 0;
            if (!IsSoftDisabled && Y + VH >= parent.Items.Count) first = OverflowHeight;
            SetTop(panel, -VY * first);
        }
        /// <summary>
        /// Clears the margin and clips drawing to the current ActualWidth and ActualHeight, so the
        /// shifted panel cannot paint outside the ruler.
        /// </summary>
        internal void UpdateClip()
        {
            double w = ActualWidth, h = ActualHeight;
            Margin = new Thickness(0, 0, 0, 0);
            Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, w, h));
        }
        internal void SetFont(Typeface _ruler_typeface, double _ruler_fontsize)
        {
            panel?.SetFont(
                _ruler_typeface,
                _ruler_fontsize);
        }

        #region UIElement overrides
        /// <summary>
        /// Order matters: the grid must be found before the panel initializes, because the panel
        /// reads the grid's items through this control. ItemsChanged is subscribed only when a grid
        /// exists.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MDataGrid>();
            panel.Initialize();
            UpdateInnerMargin();
            if (parent != null) parent.ItemsChanged += Parent_ItemsChanged;
        }
        /// <summary>
        /// Only unsubscribes from ItemsChanged; the grid reference is kept.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (parent != null) parent.ItemsChanged -= Parent_ItemsChanged;
        }

        /// <summary>
        /// Rebinds every recycled view to the new items and recomputes offset and clip. A
        /// background task then waits 200 ms and uses Dispatcher.Invoke to invalidate the panel's
        /// layout again on the UI thread that owns it.
        /// </summary>
        private void Parent_ItemsChanged(object sender, RoutedEventArgs e)
        {
            panel?.Reset();
            UpdateInnerMargin();
            UpdateClip();
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(200);
                Dispatcher.Invoke(() =>
                {
                    panel?.InvalidateMeasure();
                    panel?.InvalidateArrange();
                });
            });
        }
        /// <summary>
        /// Each resize refreshes the clip to the new size before requesting a new layout.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            UpdateClip();
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Keeps the ruler as wide as the panel, whose width comes from the grid's first column.
        /// </summary>
        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Width = panel.ActualWidth;
        }
        #endregion
    }
}
