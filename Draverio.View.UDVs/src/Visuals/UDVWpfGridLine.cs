/*
 * Draws the separator lines of a grid model (IUDVGrid) as controls placed inside a WPF Grid. Each
 * column control draws a vertical line along its right edge, and each row control draws a
 * horizontal line along its bottom edge. Each line spans every cell in the other direction and
 * sits behind content through a negative z-index. It redraws when the grid's line settings, row
 * sizes or its own size change. The last column and the last row draw nothing, so lines appear
 * only between cells. While the root is editing, lines are drawn even if the grid hides them, and
 * an invisible style is replaced by a thin dashed line.
 */
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfGridColumnLine : Control
    {
        /// <summary>
        /// Supplies IsEditing, which decides whether and how lines are drawn.
        /// </summary>
        UDVWpfRoot root;
        public UDVWpfGridColumnLine(UDVWpfRoot _root)
        {
            root = _root;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            SnapsToDevicePixels = true;
            // A negative z-index keeps the line behind cell content at the default z-index of 0.
            Panel.SetZIndex(this, -1);
            // A span of 65535 rows covers every row in practice; the WPF Grid clamps the span to
            // the rows that exist, so the line runs the full height.
            System.Windows.Controls.Grid.SetRowSpan(this, 65536 - 1);
        }

        public static readonly DependencyProperty GridProperty = DependencyProperty.Register("Grid", typeof(IUDVGrid), typeof(UDVWpfGridColumnLine), new PropertyMetadata(null, OnPropertyChanged_Grid));
        public IUDVGrid Grid
        {
            get { return (IUDVGrid)GetValue(GridProperty); }
            set { SetValue(GridProperty, value); }
        }
        private static void OnPropertyChanged_Grid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfGridColumnLine)
            {
                ((UDVWpfGridColumnLine)d).OnGridChanged(e);
            }
        }
        /// <summary>
        /// Moves the property and row-size handlers from the old grid to the new one, then redraws.
        /// </summary>
        protected virtual void OnGridChanged(DependencyPropertyChangedEventArgs e)
        {

            if (e.OldValue is IUDVGrid)
            {
                var oldvalue = (IUDVGrid)e.OldValue;
                oldvalue.PropertyChanged -= this.OnGridPropertyChanged;
                oldvalue.RowSizeChanged -= OnGridRowSizeChanged;
            }
            if (e.NewValue is IUDVGrid)
            {
                var newvalue = (IUDVGrid)e.NewValue;
                newvalue.PropertyChanged += this.OnGridPropertyChanged;
                newvalue.RowSizeChanged += OnGridRowSizeChanged;
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// Defaults to -1 until assigned; each change moves the control to that Grid column through
        /// OnColumnChanged.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register("Column", typeof(int), typeof(UDVWpfGridColumnLine), new PropertyMetadata(-1, OnPropertyChanged_Column));
        public int Column
        {
            get { return (int)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }
        private static void OnPropertyChanged_Column(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfGridColumnLine)
            {
                ((UDVWpfGridColumnLine)d).OnColumnChanged(e);
            }
        }
        protected virtual void OnColumnChanged(DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.Grid.SetColumn(this, Column);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Draws nothing when there is no grid, when this is the last column (with 3 columns,
        /// Column 2 gives 2 + 1 &gt;= 3), or when lines are hidden and the root is not editing.
        /// Otherwise the line is drawn at x = ActualWidth, the cell's right edge.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var grid = this.Grid;
            if (grid == null) { return; }
            if (Column + 1 >= grid.ColumnCount) { return; }
            if (!grid.ShowGridLines && !root.IsEditing) { return; }

            var w = this.ActualWidth;
            var h = this.ActualHeight;

            var brush = grid.GridLineBrush;
            var thickness = grid.GridLineThickness;
            var isdashed = grid.IsGridLineDashed;
            var dashes = grid.GridLineDashSpans;

            // In edit mode, a style that would be invisible is replaced. That means no brush, zero
            // thickness, or a solid color with alpha below 16 of 255. The replacement is a 1-unit
            // dashed line with 2-unit dashes and gaps, using the brush of
            // UDVWpfControlCover.Pen_BlackDash_HalfVisible.
            if (root.IsEditing)   // overwrite the grid settings
            {
                var overwrite = (brush == null);
                overwrite |= (thickness == 0);
                if (brush is SolidColorBrush)
                {
                    overwrite |= ((SolidColorBrush)brush).Color.A < 16;
                }

                if (overwrite)
                {
                    brush = UDVWpfControlCover.Pen_BlackDash_HalfVisible.Brush;
                    thickness = 1;
                    isdashed = true;
                    dashes = new double[] { 2, 2 };
                }
            }

            // A new Pen is built on each render from the resolved values; flat dash caps keep each
            // dash exactly as long as its span.
            var pen = new Pen(brush, thickness);
            if (isdashed)
            {
                pen.DashCap = PenLineCap.Flat;
                pen.DashStyle = new DashStyle(dashes, 0);
            }
            ctx.DrawLine(pen, new Point(w, 0), new Point(w, h));
        }

        /// <summary>
        /// Redraws on resize because the line position comes from ActualWidth and ActualHeight.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Only the visibility and style properties of the lines trigger a redraw; other grid
        /// property changes are ignored.
        /// </summary>
        private void OnGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyname = e.PropertyName;
            switch (propertyname)
            {
                case "ShowGridLines":
                case "GridLineBrush":
                case "GridLineThickness":
                case "IsGridLineDashed":
                case "GridLineDashSpans":
                    this.InvalidateVisual();
                    break;
            }
        }
        private void OnGridRowSizeChanged(object sender, UDVGridSizeChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
    }

    /// <summary>
    /// Horizontal counterpart of UDVWpfGridColumnLine: placed in a Grid row, spanning every column,
    /// and drawing along the row's bottom edge.
    /// </summary>
    public class UDVWpfGridRowLine : Control
    {
        UDVWpfRoot root;
        public UDVWpfGridRowLine(UDVWpfRoot _root)
        {
            root = _root;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            SnapsToDevicePixels = true;
            Panel.SetZIndex(this, -1);
            // A span of 65535 columns makes the line run the full width, since the Grid clamps the
            // span to its column count.
            System.Windows.Controls.Grid.SetColumnSpan(this, 65536 - 1);
        }

        public static readonly DependencyProperty GridProperty = DependencyProperty.Register("Grid", typeof(IUDVGrid), typeof(UDVWpfGridRowLine), new PropertyMetadata(null, OnPropertyChanged_Grid));
        public IUDVGrid Grid
        {
            get { return (IUDVGrid)GetValue(GridProperty); }
            set { SetValue(GridProperty, value); }
        }
        private static void OnPropertyChanged_Grid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfGridRowLine)
            {
                ((UDVWpfGridRowLine)d).OnGridChanged(e);
            }
        }
        protected virtual void OnGridChanged(DependencyPropertyChangedEventArgs e)
        {

            if (e.OldValue is IUDVGrid)
            {
                var oldvalue = (IUDVGrid)e.OldValue;
                oldvalue.PropertyChanged -= this.OnGridPropertyChanged;
                oldvalue.RowSizeChanged -= OnGridRowSizeChanged;
            }
            if (e.NewValue is IUDVGrid)
            {
                var newvalue = (IUDVGrid)e.NewValue;
                newvalue.PropertyChanged += this.OnGridPropertyChanged;
                newvalue.RowSizeChanged += OnGridRowSizeChanged;
            }

            this.InvalidateVisual();
        }

        public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row", typeof(int), typeof(UDVWpfGridRowLine), new PropertyMetadata(-1, OnPropertyChanged_Row));
        public int Row
        {
            get { return (int)GetValue(RowProperty); }
            set { SetValue(RowProperty, value); }
        }
        private static void OnPropertyChanged_Row(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfGridRowLine)
            {
                ((UDVWpfGridRowLine)d).OnRowChanged(e);
            }
        }
        /// <summary>
        /// Moves the control into the given Grid row and redraws it.
        /// </summary>
        protected virtual void OnRowChanged(DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.Grid.SetRow(this, Row);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Applies the same checks as the column line, but against RowCount (with 4 rows, Row 3
        /// draws nothing), and also returns early when root is null. The line runs along y =
        /// ActualHeight, the row's bottom edge.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (root == null) { return; }

            var grid = this.Grid;
            if (grid == null) { return; }
            if (Row + 1 >= grid.RowCount) { return; }
            if (!grid.ShowGridLines && !root.IsEditing) { return; }

            var w = this.ActualWidth;
            var h = this.ActualHeight;

            var brush = grid.GridLineBrush;
            var thickness = grid.GridLineThickness;
            var isdashed = grid.IsGridLineDashed;
            var dashes = grid.GridLineDashSpans;

            // Same edit-mode substitution as the column line: a missing, zero-thickness or nearly
            // transparent style becomes a 1-unit dashed line.
            if (root.IsEditing)   // overwrite the grid settings
            {
                var overwrite = (brush == null);
                overwrite |= (thickness == 0);
                if (brush is SolidColorBrush)
                {
                    overwrite |= ((SolidColorBrush)brush).Color.A < 16;
                }

                if (overwrite)
                {
                    brush = UDVWpfControlCover.Pen_BlackDash_HalfVisible.Brush;
                    thickness = 1;
                    isdashed = true;
                    dashes = new double[] { 2, 2 };
                }
            }

            var pen = new Pen(brush, thickness);
            if (isdashed)
            {
                pen.DashCap = PenLineCap.Flat;
                pen.DashStyle = new DashStyle(dashes, 0);
            }
            ctx.DrawLine(pen, new Point(0, h), new Point(w, h));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }

        private void OnGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyname = e.PropertyName;
            switch (propertyname)
            {
                case "ShowGridLines":
                case "GridLineBrush":
                case "GridLineThickness":
                case "IsGridLineDashed":
                case "GridLineDashSpans":
                    this.InvalidateVisual();
                    break;
            }
        }
        /// <summary>
        /// Redraws on any row size change reported by the grid.
        /// </summary>
        private void OnGridRowSizeChanged(object sender, UDVGridSizeChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
    }
}
