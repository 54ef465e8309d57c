/*
 * A column header cell for MDataGrid. It binds its ID to the data context and finds its ancestor
 * grid when loaded. It colors itself from the grid's brushes or from the static defaults. It shows
 * a resize cursor near its left and right edges, draws a sort arrow, and cycles the column's sort
 * on click. The grid reference is set on Loaded and cleared on Unloaded, and most behaviour does
 * nothing while it is null. The press flag links a mouse-down on this cell to the following
 * mouse-up.
 */
using Draverio.Extensions.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 成用在MDataGrid與MDataGridItem
    /// </summary>
    public partial class MDataGridViewX0 : UserControl, IMDataGridNotifyX
    {
        /// <summary>
        /// Shared fallbacks used by UpdateBase whenever there is no grid, or the grid's brush
        /// lookup returns null.
        /// </summary>
        public static Brush Background_Default;
        public static Brush Background_MouseDown;
        public static Brush Foreground_Default;
        public static Brush Foreground_MouseDown;
        public static Brush BorderBrush_Default;
        public static Brush BorderBrush_MouseDown;
        public static Thickness BorderThickness_First;
        public static Thickness BorderThickness_Default;
        public static Brush Fill_Arrow;
        /// <summary>
        /// Builds the shared brushes once and freezes most of them, which makes them read-only so
        /// all instances can share them.
        /// </summary>
        static MDataGridViewX0()
        {
            // A vertical gradient running from a light top to a darker bottom.
            Background_Default = new LinearGradientBrush(
                new GradientStopCollection(new GradientStop[] {
                    new GradientStop(Color.FromArgb(0xff, 0xfc, 0xfc, 0xfc), 0),
                    new GradientStop(Color.FromArgb(0xff, 0xd0, 0xd0, 0xd0), 1),
                }),
                new Point(0, 0), new Point(0, 1));
            Background_MouseDown = new SolidColorBrush(Color.FromArgb(0xff, 0xfc, 0xfc, 0xfc));
            Foreground_Default = Brushes.Black;
            Foreground_MouseDown = Brushes.Black;
            BorderBrush_Default = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
            BorderBrush_MouseDown = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00));
            BorderThickness_First = new Thickness(1);
            BorderThickness_Default = new Thickness(left: 0, top: 1, right: 1, bottom: 1);
            Fill_Arrow = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
            {
                Background_Default.Freeze();
                Background_MouseDown.Freeze();
                Foreground_Default.Freeze();
                Foreground_MouseDown.Freeze();
                BorderBrush_Default.Freeze();
                BorderBrush_MouseDown.Freeze();
            }
        }
        public MDataGridViewX0()
        {
            this.InitializeComponent();
            // Runs before a grid is found, so the first look always comes from the static
            // defaults.
            this.UpdateBase();
            this.Padding = new Thickness(2, 1, 1, 1);
            // A binding with no explicit source resolves "ID" against the DataContext, so the
            // cell's ID follows its column object.
            Binding bindingID = new Binding("ID")
            {
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(this, MDataGridViewX0.IDProperty, bindingID);
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            WPFExtends.HighestOptimize(this, true);
        }

        /// <summary>
        /// 識別值
        /// </summary>
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register(
                name: "ID",
                propertyType: typeof(int),
                ownerType: typeof(MDataGridViewX0),
                typeMetadata: new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_ID)));
        /// <summary>
        /// The static callbacks forward to virtual instance methods, so subclasses can react by
        /// overriding instead of registering their own callbacks.
        /// </summary>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridViewX0)
            {
                ((MDataGridViewX0)d).OnIDChanged(e);
            }
        }
        /// <summary>
        /// 當識別值改變
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateBase();
        }

        /// <summary>
        /// 調整方式
        /// </summary>
        public Enum_MDataGridResizeMode ResizeMode
        {
            get { return (Enum_MDataGridResizeMode)GetValue(ResizeModeProperty); }
            // The setter is private: only the mouse handlers below change the mode, and IvMouse
            // only ever produces None, Left or Right.
            private set { SetValue(ResizeModeProperty, value); }
        }
        public static readonly DependencyProperty ResizeModeProperty =
            DependencyProperty.Register(
                name: "ResizeMode",
                propertyType: typeof(Enum_MDataGridResizeMode),
                ownerType: typeof(MDataGridViewX0),
                typeMetadata: new PropertyMetadata(
                    defaultValue: Enum_MDataGridResizeMode.None,
                    propertyChangedCallback: new PropertyChangedCallback(OnPropertyChanged_ResizeMode)));
        private static void OnPropertyChanged_ResizeMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridViewX0)
            {
                ((MDataGridViewX0)d).OnResizeModeChanged(e);
            }
        }
        /// <summary>
        /// 當調整方式改變
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnResizeModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Left and Right show a horizontal resize cursor, and Up and Down a vertical one. Any
            // other mode clears the local cursor so the inherited one applies.
            switch (ResizeMode)
            {
                case Enum_MDataGridResizeMode.Left:
                case Enum_MDataGridResizeMode.Right:
                    {
                        this.Cursor = Cursors.SizeWE;
                        return;
                    }
                case Enum_MDataGridResizeMode.Up:
                case Enum_MDataGridResizeMode.Down:
                    {
                        this.Cursor = Cursors.SizeNS;
                        return;
                    }
            }
            this.Cursor = null;
        }
        /// <summary>
        /// 文字對齊方式
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(
                name: "TextAlignment",
                propertyType: typeof(TextAlignment),
                ownerType: typeof(MDataGridViewX0),
                typeMetadata: new PropertyMetadata(
                    defaultValue: TextAlignment.Left,
                    propertyChangedCallback: new PropertyChangedCallback(OnPropertyChanged_TextAlignment)));
        private static void OnPropertyChanged_TextAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridViewX0)
            {
                ((MDataGridViewX0)d).OnTextAlignmentChanged(e);
            }
        }
        /// <summary>
        /// 當文字對齊方式改變
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateBase();
        }

        /// <summary>
        /// Set in OnLoaded from the visual tree and cleared in OnUnloaded; methods that need it
        /// return early while it is null.
        /// </summary>
        private MDataGrid root;
        private Path arrow;

        /// <summary>
        /// Explicit interface mapping that exposes ID as the notify interface's X.
        /// </summary>
        int IMDataGridNotifyX.X { get { return this.ID; } set { ID = value; } }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject tmp = null;
            {
                // The arrow is picked up only when the template has a Path named PART_Arrow;
                // without it UpdateArrow draws nothing.
                if ((tmp = this.GetTemplateChild("PART_Arrow")) is Path)
                {
                    arrow = (Path)tmp;
                    arrow.Fill = Fill_Arrow;
                }
            }
        }

        /// <summary>
        /// 更新顏色等等
        /// </summary>
        internal void UpdateBase()
        {
            // The cell counts as pressed only while the pointer is over it and the primary left
            // button is held down.
            bool isdown = this.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed;
            {
                // A cell with no column object is collapsed rather than drawn empty.
                this.Visibility = this.DataContext == null ?
                    System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                // Brushes from the grid take priority, and a null result from the grid falls back
                // to the static brush for the same state. The pressed border always uses the
                // static brush.
                this.Background =
                    !isdown ? root?.GetBrushListItem(15) ?? Background_Default :
                    root?.GetBrushListItem(17) ?? Background_MouseDown;
                this.Foreground =
                    !isdown ? root?.GetBrushListItem(18) ?? Foreground_Default :
                    root?.GetBrushListItem(19) ?? Foreground_MouseDown;
                this.BorderBrush =
                    !isdown ? root?.GetBrushListItem(16) ?? BorderBrush_Default :
                    BorderBrush_MouseDown;
                // ID 0 (and any negative ID) gets a full one-pixel border. Later cells drop the
                // left edge so that neighbours share a single line: for example, ID 2 gets left 0,
                // top 1, right 1 and bottom 1.
                this.BorderThickness = ID > 0 ? BorderThickness_Default : BorderThickness_First;
                // Maps text alignment onto content alignment, with Justify becoming Stretch.
                switch (TextAlignment)
                {
                    case TextAlignment.Left: { this.HorizontalContentAlignment = HorizontalAlignment.Left; break; }
                    case TextAlignment.Right: { this.HorizontalContentAlignment = HorizontalAlignment.Right; break; }
                    case TextAlignment.Center: { this.HorizontalContentAlignment = HorizontalAlignment.Center; break; }
                    case TextAlignment.Justify: { this.HorizontalContentAlignment = HorizontalAlignment.Stretch; break; }
                }
            }
        }
        /// <summary>
        /// 呼叫來更新狀態
        /// </summary>
        protected void UpdateArrow()
        {
            if (root == null) return;
            if (arrow == null) return;
            // For example, ID 0 refers to grid column 1 when the grid has a left row, and to
            // column 0 when it has none.
            int index = ID + (root.HasLeftRow() ? 1 : 0); // 排序是在實際內容的行數上
            // A fresh empty geometry is built on each call, so when this column is not sorted the
            // arrow is cleared.
            StreamGeometry g = new StreamGeometry();
            if (root?.SortTask?.ColumnId == index)
            {
                switch (root.SortTask.E)
                {
                    case Enum_MDataGridSortTask.Increase:
                    {
                        using (var geo = g.Open())
                        {
                            // Increase draws an upward triangle 8 wide and 4 tall; Decrease below
                            // draws the same triangle inverted.
                            geo.BeginFigure(new Point(0, 4), true, true);
                            geo.LineTo(new Point(4, 0), true, true);
                            geo.LineTo(new Point(8, 4), true, true);
                        }
                        break;
                    }
                    case Enum_MDataGridSortTask.Decrease:
                    {
                        using (var geo = g.Open())
                        {
                            geo.BeginFigure(new Point(0, 0), true, true);
                            geo.LineTo(new Point(4, 4), true, true);
                            geo.LineTo(new Point(8, 0), true, true);
                        }
                        break;
                    }
                }
            }
            arrow.Data = g;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribing to the grid's ItemsChanged keeps the arrow redrawn after load;
            // OnUnloaded removes the handler so the grid no longer refers to this cell.
            root = WPFExtends.FindAncestor<MDataGrid>(this);
            if (root != null)
            {
                root.ItemsChanged += OnRootItemsChanged;
                this.UpdateBase();
                this.UpdateArrow();
            }
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (root != null)
            {
                root.ItemsChanged -= OnRootItemsChanged;
            }
            root = null;
        }
        private void OnRootItemsChanged(object sender, RoutedEventArgs e)
        {
            this.UpdateArrow();
        }
        /// <summary>
        /// 與滑鼠移動一樣目的
        /// </summary>
        /// <param name="e"></param>
        public void IvMouse(MouseEventArgs e)
        {
            // Sets the resize mode from where the pointer is. For example, with a width of 100, X
            // 3 gives Left, X 97 gives Right and X 50 gives None. A point outside the cell also
            // gives None.
            double width = this.ActualWidth;
            double height = this.ActualHeight;
            Point p = e.GetPosition(this);
            if (p.Y < 0 || p.Y > height || p.X < 0 || p.X > width)
            {
                this.ResizeMode = Enum_MDataGridResizeMode.None;
                return;
            }
            if (p.X <= 4)
            {
                this.ResizeMode = Enum_MDataGridResizeMode.Left;
                return;
            }
            if (p.X >= width - 4)
            {
                this.ResizeMode = Enum_MDataGridResizeMode.Right;
                return;
            }
            this.ResizeMode = Enum_MDataGridResizeMode.None;
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A DataContext change updates visibility, and an IsMouseOver change refreshes the
            // pressed colors.
            if (e.Property == FrameworkElement.DataContextProperty) this.UpdateBase();
            if (e.Property == UIElement.IsMouseOverProperty) this.UpdateBase();
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.UpdateBase();
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            IvMouse(e);
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the cell always drops the resize mode, which also resets the cursor.
            this.ResizeMode = Enum_MDataGridResizeMode.None;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            IvMouse(e);
        }
        /// <summary>
        /// A press on an edge starts a column resize on the grid. A press anywhere else only marks
        /// a pending sort click, which mouse-up completes. Both need the DataContext to be an
        /// MDataGridColumn.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (root == null) return;
            if (this.DataContext is MDataGridColumn)
            {
                MDataGridColumn X = (MDataGridColumn)this.DataContext;
                if (this.ResizeMode != Enum_MDataGridResizeMode.None)
                {
                    // 做改變大小
                    root.ColumnResizeEnter(X, this.ResizeMode);
                }
                else
                {
                    ismousedownorigin = true;
                }
            }
            this.UpdateBase();
        }
        /// <summary>
        /// True only between a non-edge press on this cell and the next release, so a release that
        /// follows a press elsewhere does not sort.
        /// </summary>
        private bool ismousedownorigin;
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (root == null) return;
            // The colors are refreshed on every release, before the sort check, so the pressed
            // look always clears.
            this.UpdateBase();
            if (!ismousedownorigin) return;
            ismousedownorigin = false;
            // Uses the same column mapping as UpdateArrow; the bounds checks keep the Columns
            // lookup in range.
            int index = ID + (root.HasLeftRow() ? 1 : 0);
            if (index < 0) return;
            if (index >= root.Columns.Count) return;
            if (!root.Columns[index].CanSort) return;
            // Cycles the sort state: no sort, or a sort on another column, becomes Increase on
            // this column. Increase then becomes Decrease, and Decrease clears the sort.
            if (root.SortTask == null || root.SortTask.ColumnId != index)
            {
                root.SortTask = new MDataGridSortTask(Enum_MDataGridSortTask.Increase, index);
                return;
            }
            else
            {
                if (root.SortTask?.ColumnId == index && root.SortTask.E == Enum_MDataGridSortTask.Increase)
                {
                    root.SortTask = new MDataGridSortTask(Enum_MDataGridSortTask.Decrease, index);
                    return;
                }
            }
            if (root.SortTask?.ColumnId == index && root.SortTask.E == Enum_MDataGridSortTask.Decrease)
            {
                root.SortTask = null;
                return;
            }
            return;
        }
    }
}
