/*
 * Shows the horizontal ruler of an MDataGrid: a clipped Canvas holding one MDataGridRulerPanelX0,
 * whose recycled column views are rebound as the first visible column changes. The grid is found
 * among the ancestors on load and dropped on unload, and the methods that need it return early
 * without it. X drives the panel's Move, while VX, VW, FirstWidth, OverflowWidth and
 * IsSoftDisabled feed UpdateInnerMargin, which shifts the panel left by a fraction of a column
 * width. The ruler's height follows the panel's.
 */
using Draverio.Common.UI.VirStacks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridRulerX0 : Canvas
    {
        /// <summary>
        /// Index of the first visible column, counted without the left row column. Each change
        /// moves the panel's ring to the new value and then recomputes the offset.
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(
            nameof(X),
            typeof(int),
            typeof(MDataGridRulerX0),
            new PropertyMetadata(
                0,
                OnPropertyChanged_X
                ));
        public int X
        {
            get => (int)GetValue(XProperty);
            set => SetValue(XProperty, value);
        }
        static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRulerX0 target) target.OnXChanged(e); }
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            panel.Move((int)e.OldValue, (int)e.NewValue);
            UpdateInnerMargin();
        }
        /// <summary>
        /// Fractional scroll within the first column, multiplied by the chosen width to get the
        /// panel's leftward offset.
        /// </summary>
        public static readonly DependencyProperty VXProperty = DependencyProperty.Register(
            nameof(VX),
            typeof(double),
            typeof(MDataGridRulerX0),
            new PropertyMetadata(
                0d,
                OnPropertyChanged_VX
                ));
        public double VX
        {
            get => (double)GetValue(VXProperty);
            set => SetValue(VXProperty, value);
        }
        static void OnPropertyChanged_VX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRulerX0 target) target.OnVXChanged(e); }
        protected virtual void OnVXChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Number of visible columns. It bounds the indexer and, together with X, decides when the
        /// last column has been reached.
        /// </summary>
        public static readonly DependencyProperty VWProperty = DependencyProperty.Register(
            nameof(VW),
            typeof(int),
            typeof(MDataGridRulerX0),
            new PropertyMetadata(
                0,
                OnPropertyChanged_VW
                ));
        public int VW
        {
            get => (int)GetValue(VWProperty);
            set => SetValue(VWProperty, value);
        }
        static void OnPropertyChanged_VW(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRulerX0 target) target.OnVWChanged(e); }
        protected virtual void OnVWChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Column width scaled by VX while the view is not at the last column.
        /// </summary>
        public static readonly DependencyProperty FirstWidthProperty = DependencyProperty.Register(
            nameof(FirstWidth),
            typeof(double),
            typeof(MDataGridRulerX0),
            new PropertyMetadata(
                0d,
                OnPropertyChanged_FirstWidth
                ));
        public double FirstWidth
        {
            get => (double)GetValue(FirstWidthProperty);
            set => SetValue(FirstWidthProperty, value);
        }
        static void OnPropertyChanged_FirstWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRulerX0 target) target.OnFirstWidthChanged(e); }
        protected virtual void OnFirstWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
        }
        /// <summary>
        /// Width used instead once X + VW reaches the column count. A change also redraws the clip.
        /// </summary>
        public static readonly DependencyProperty OverflowWidthProperty = DependencyProperty.Register(
            nameof(OverflowWidth),
            typeof(double),
            typeof(MDataGridRulerX0),
            new PropertyMetadata(
                0d,
                OnPropertyChanged_OverflowWidth
                ));
        public double OverflowWidth
        {
            get => (double)GetValue(OverflowWidthProperty);
            set => SetValue(OverflowWidthProperty, value);
        }
        static void OnPropertyChanged_OverflowWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is MDataGridRulerX0 target) target.OnOverflowWidthChanged(e); }
        protected virtual void OnOverflowWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
            UpdateClip();
        }
        /// <summary>
        /// When true, the offset uses width 0, except at the end, where OverflowWidth still
        /// applies.
        /// </summary>
        public static readonly DependencyProperty IsSoftDisabledProperty = DependencyProperty.Register(
             nameof(IsSoftDisabled),
             typeof(bool),
             typeof(MDataGridRulerX0),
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
        { if (d is MDataGridRulerX0 target) target.OnIsSoftDisabledChanged(e); }
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateInnerMargin();
            UpdateClip();
        }
        /// <summary>
        /// Grid set by OnLoaded and cleared by OnUnloaded.
        /// </summary>
        private MDataGrid parent;
        private MDataGridRulerPanelX0 panel;

        public MDataGridRulerX0()
        {
            panel = new MDataGridRulerPanelX0(this);
            panel.SizeChanged += Panel_SizeChanged;
            Children.Add(panel);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Hides the element's logical Parent behind the located grid.
        /// </summary>
        public new MDataGrid Parent => parent;
        public MDataGridRulerPanelX0 Panel => panel;
        public ControlTemplate RulerItemTemplate => parent?.TemplateX0;

        /// <summary>
        /// Maps an absolute column index to its recycled view, or to null outside [X, X + VW).
        /// </summary>
        public MDataGridViewX0 this[int x]
        {
            get
            {
                if (x < X || x >= X + VW) return null;
                return panel[x - X] as MDataGridViewX0;
            }
        }
        /// <summary>
        /// Hides the base method, so calls through this type, including from OnRenderSizeChanged,
        /// also invalidate the panel.
        /// </summary>
        public new void InvalidateMeasure()
        {
            base.InvalidateMeasure();
            panel?.InvalidateMeasure();
        }
        public new void InvalidateArrange()
        {
            base.InvalidateArrange();
            panel?.InvalidateArrange();
        }
        /// <summary>
        /// The column count excludes the left row column, and later rules win: FirstWidth, then 0
        /// when soft-disabled, then OverflowWidth at the end even when soft-disabled. With 11
        /// columns including a left row, count is 10, and X = 7 with VW = 3 gives 10 &gt;= 10, so
        /// the panel is placed at -VX * OverflowWidth.
        /// </summary>
        internal void UpdateInnerMargin()
        {
            if (parent == null) return;
            double first = FirstWidth;
            int count = parent.Columns.Count;
            if (parent.HasLeftRow()) --count;
            if (IsSoftDisabled) first = 0;
            if (X + VW >= count) first = OverflowWidth;
            SetLeft(panel, -VX * first);
        }
        /// <summary>
        /// Clears the margin and clips to the current actual size, so the shifted panel cannot draw
        /// outside the ruler.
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
        /// The grid must be found before the panel initializes, because the panel reads columns and
        /// the template through this control.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MDataGrid>();
            panel.Initialize();
            UpdateInnerMargin();
        }
        /// <summary>
        /// After this, UpdateInnerMargin and the panel's Reset and Move do nothing until the next
        /// load.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }
        /// <summary>
        /// Resolves to this type's InvalidateMeasure and InvalidateArrange, so the panel is
        /// invalidated along with the ruler.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            UpdateClip();
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Keeps the ruler as tall as the panel, whose measured height is that of its tallest view.
        /// </summary>
        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Height = panel.ActualHeight;
        }
        #endregion
    }
}
