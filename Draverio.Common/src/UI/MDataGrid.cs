/*
 * Shows a list of rows as a table of cells and keeps a rectangle of them selected. A scrolling
 * cell panel is laid out beside two rulers that follow its scroll position through bindings, and a
 * cover canvas holds the fill handle. Items is rebuilt from ItemsSource, in SortTask order,
 * whenever the source list, the sort or the freeze flag changes. Selection, keyboard moves,
 * fill-handle drags and column resizes all write SelectedRect or raise events. The owner answers
 * those events: CanExecute, Executed, Creating, ExpandDragging and ExpandDrop. The grid never
 * edits the source list itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Handler signature for find requests; the arguments travel in FindRequestEventArgs.
    /// </summary>
    public delegate void FindRequestEventHandler(object sender, FindRequestEventArgs e);
}

namespace Draverio.Common.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Draverio.Common.Maths;
    using Draverio.Common.UI.DataGrids;
    using Draverio.Common.UI.VirStacks;

    /// <summary>
    /// The program's table: Columns (MDataGridColumn, each with the bindings a cell shows and
    /// edits) over the rows of ItemsSource, drawn by an MVirStack (PART_GridXY, one MDataGridView
    /// a cell) under a header ruler (PART_RulerX0) beside a row-number ruler (PART_Ruler0Y).
    /// Without a template it builds these parts itself. Items wraps the source (with a last empty
    /// row while AutoNewline is set). The selection is a rectangle of cells (SelectedRect; whole
    /// rows when E has FullLineSelecting); Executed asks the owner to create, insert, remove or
    /// move rows (from its context menu), which an MDataGridCommandRunner does on the owner's list.
    /// </summary>
    public class MDataGrid : Control, IMDataGrid
    {
        /// <summary>
        /// The single visual child; the rulers, the cell panel, the corner view and the cover
        /// canvas all live inside it.
        /// </summary>
        private readonly Grid host;
        private MDataGridRulerX0 rulerx0;
        private MDataGridRuler0Y ruler0y;
        private MVirStack gridxy;
        private Canvas covercanvas;
        private MDataGridScanner scanner;
        private MDataGridColumnResizeTask resizetask;
        /// <summary>
        /// The anchor cell of the selection, set only by Select. Multi and MultiLine extend the
        /// selection from it, and -1 means no cell has been picked yet.
        /// </summary>
        private int multix = -1, multiy = -1;

        public MDataGrid()
        {
            // Columns is set before the scanner exists, which is why OnPropertyChanged_Columns
            // calls scanner with ?.; Items starts as a wrapper over an empty list so Count and
            // indexing work before any ItemsSource is given.
            Columns = new ObservableCollection<MDataGridColumn>();
            Items = new MDataGridItemsCollection(this, new object[] { });
            Focusable = true;
            FocusVisualStyle = null;
            host = new Grid();
            // Row 0 and column 0 are sized to their content (the header ruler and the row ruler),
            // and the star row and column give all remaining space to the cell panel; the corner
            // view stays in cell (0,0).
            host.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            host.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            host.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            host.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            var view00 = new MDataGridView00();
            rulerx0 = new MDataGridRulerX0();
            ruler0y = new MDataGridRuler0Y();
            gridxy = new MVirStack();
            // Without a background the cover lets clicks through to the cells; only the fill
            // handle on it takes them.
            covercanvas = new Canvas();
            Grid.SetColumn(rulerx0, 1);
            Grid.SetRow(ruler0y, 1);
            Grid.SetRow(gridxy, 1); Grid.SetColumn(gridxy, 1);
            // The cover spans every cell of the host grid, so positions on it share the host's
            // coordinates; it is added last, so it is drawn above the cells.
            Grid.SetRowSpan(covercanvas, 2); Grid.SetColumnSpan(covercanvas, 2);
            host.Children.Add(view00);
            host.Children.Add(rulerx0);
            host.Children.Add(ruler0y);
            host.Children.Add(gridxy);
            host.Children.Add(covercanvas);
            // Registering host as a visual child, together with the four overrides below, is what
            // makes it take part in layout and rendering.
            AddVisualChild(host);
            // This must run before anything reads scanner or relies on the rulers tracking the
            // panel.
            AttachGridXY();
            CreateEditMenu();
            dragbutton = new MDataGridDragExpandButton(this);
            // Marking the press handled keeps it from also reaching the cell beneath as a
            // selection click.
            dragbutton.MouseLeftButtonDown += (s, e) => { DragExpandEnter(); e.Handled = true; };
            covercanvas.Children.Add(dragbutton);
        }

        /// <summary>
        /// The control reports exactly one child and hands layout straight to host, so its desired
        /// size is host's.
        /// </summary>
        protected override int VisualChildrenCount { get { return 1; } }
        protected override Visual GetVisualChild(int index) { return host; }
        protected override Size MeasureOverride(Size constraint) { host.Measure(constraint); return host.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { host.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }

        private void AttachGridXY()
        {
            // The scanner supplies the cells to the virtualizing panel; its IvChanged is the call
            // every column, width or item change uses to refresh the panel.
            scanner = new MDataGridScanner(this);
            gridxy.ItemProvider = scanner;
            // After each layout pass of the panel the rulers get the first cell's size and the
            // overflow, which the bindings below do not carry.
            gridxy.Measured += (s, e) => IvRuler();
            gridxy.Arranged += (s, e) => IvRuler();
            // These one-way bindings make the header ruler follow the panel's horizontal values
            // and the row ruler its vertical ones, so scrolling the cells also scrolls both rulers
            // without extra code.
            BindingOperations.SetBinding(rulerx0, MDataGridRulerX0.XProperty, new Binding(nameof(MVirStack.X)) { Source = gridxy, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(rulerx0, MDataGridRulerX0.VXProperty, new Binding(nameof(MVirStack.VX)) { Source = gridxy, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(rulerx0, MDataGridRulerX0.VWProperty, new Binding(nameof(MVirStack.VW)) { Source = gridxy, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(ruler0y, MDataGridRuler0Y.YProperty, new Binding(nameof(MVirStack.Y)) { Source = gridxy, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(ruler0y, MDataGridRuler0Y.VYProperty, new Binding(nameof(MVirStack.VY)) { Source = gridxy, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(ruler0y, MDataGridRuler0Y.VHProperty, new Binding(nameof(MVirStack.VH)) { Source = gridxy, Mode = BindingMode.OneWay });
        }

        private void IvRuler()
        {
            rulerx0.FirstWidth = gridxy.UI_In.GetFirstWidth();
            rulerx0.OverflowWidth = gridxy.GetOverflowWidth();
            ruler0y.FirstHeight = gridxy.UI_In.GetFirstHeight();
            ruler0y.OverflowHeight = gridxy.GetOverflowHeight();
        }

        internal MVirStack GridXY { get { return gridxy; } }
        internal Canvas CoverCanvas { get { return covercanvas; } }
        internal MDataGridRulerX0 RulerX0 { get { return rulerx0; } }
        internal MDataGridRuler0Y Ruler0Y { get { return ruler0y; } }

        #region properties

        public static readonly DependencyProperty EProperty = DependencyProperty.Register(nameof(E), typeof(Enum_MDataGrid), typeof(MDataGrid), new PropertyMetadata(Enum_MDataGrid.None));
        public Enum_MDataGrid E { get => (Enum_MDataGrid)GetValue(EProperty); set => SetValue(EProperty, value); }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(MDataGrid), new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Unhooks the old source's change notifications before hooking the new one, so a
            // replaced list no longer triggers rebuilds; lists without notifications are read only
            // here and on later explicit rebuilds.
            if (!(d is MDataGrid g)) return;
            if (e.OldValue is INotifyCollectionChanged o) o.CollectionChanged -= g.OnSourceCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged n) n.CollectionChanged += g.OnSourceCollectionChanged;
            g.InvalidateItems();
        }

        public IList Items { get; private set; }

        /// <summary>
        /// The columns; each added column gets this grid as its Parent.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(ObservableCollection<MDataGridColumn>), typeof(MDataGrid), new PropertyMetadata(null, OnPropertyChanged_Columns));
        public ObservableCollection<MDataGridColumn> Columns { get => (ObservableCollection<MDataGridColumn>)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
        private static void OnPropertyChanged_Columns(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MDataGrid g)) return;
            if (e.OldValue is ObservableCollection<MDataGridColumn> o) o.CollectionChanged -= g.OnColumnsCollectionChanged;
            if (e.NewValue is ObservableCollection<MDataGridColumn> n)
            {
                n.CollectionChanged += g.OnColumnsCollectionChanged;
                // Columns already in a newly assigned collection get their parent here, since they
                // raise no CollectionChanged.
                foreach (var column in n) column.Parent = g;
            }
            g.scanner?.IvChanged();
        }
        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A removed column loses its parent only if it still points at this grid, so a column
            // already handed to another grid keeps that link.
            if (e.OldItems != null) foreach (MDataGridColumn column in e.OldItems) if (column.Parent == this) column.Parent = null;
            if (e.NewItems != null) foreach (MDataGridColumn column in e.NewItems) column.Parent = this;
            scanner?.IvChanged();
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(MDataGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertyChanged_SelectedItem));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // selecting is set while SetSelection itself writes SelectedItem, which stops this
            // callback from selecting again. An item not found in Items (IndexOf gives -1) leaves
            // the selection unchanged, and the current column is kept, with 0 used when nothing is
            // selected.
            if (!(d is MDataGrid g) || g.selecting) return;
            int y = e.NewValue == null ? -1 : g.Items.IndexOf(e.NewValue);
            if (y >= 0) g.Select(Math.Max(0, g.SelectedRect.X), y);
        }

        /// <summary>
        /// The default has H of 0, which every selection test reads as "nothing selected".
        /// </summary>
        public static readonly DependencyProperty SelectedRectProperty = DependencyProperty.Register(nameof(SelectedRect), typeof(IntRect), typeof(MDataGrid), new PropertyMetadata(new IntRect(0, 0, 0, 0)));
        public IntRect SelectedRect { get => (IntRect)GetValue(SelectedRectProperty); private set => SetValue(SelectedRectProperty, value); }

        public static readonly DependencyProperty HeadersVisibilityProperty = DependencyProperty.Register(nameof(HeadersVisibility), typeof(DataGridHeadersVisibility), typeof(MDataGrid), new PropertyMetadata(DataGridHeadersVisibility.All, OnPropertyChanged_HeadersVisibility));
        public DataGridHeadersVisibility HeadersVisibility { get => (DataGridHeadersVisibility)GetValue(HeadersVisibilityProperty); set => SetValue(HeadersVisibilityProperty, value); }
        private static void OnPropertyChanged_HeadersVisibility(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MDataGrid g)) return;
            // Each flag is tested on its own: Column shows the header ruler and Row the row-number
            // ruler. The callback runs only on a change, so the default All leaves both rulers as
            // they were built.
            g.rulerx0.Visibility = (g.HeadersVisibility & DataGridHeadersVisibility.Column) != 0 ? Visibility.Visible : Visibility.Collapsed;
            g.ruler0y.Visibility = (g.HeadersVisibility & DataGridHeadersVisibility.Row) != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Columns are always declared in Columns; kept for the XAML that sets it.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }

        /// <summary>
        /// Read by code outside this class; nothing here uses it.
        /// </summary>
        public bool AutoNewline { get; set; }

        /// <summary>
        /// Row numbers in the row ruler count from 1 instead of 0.
        /// </summary>
        public bool RowStart1 { get; set; } = true;

        public bool CanDragExpand { get; set; }

        public bool IsDragMode { get; private set; }

        private bool isfreeze;
        /// <summary>
        /// While set, changes of the source list do not rebuild the rows; clearing it rebuilds
        /// them once.
        /// </summary>
        public bool IsFreeze
        {
            get { return isfreeze; }
            set
            {
                // Setting the same value does nothing; going from frozen to unfrozen rebuilds the
                // rows, so changes made during the freeze appear then.
                if (isfreeze == value) return;
                isfreeze = value;
                if (!isfreeze) InvalidateItems();
            }
        }

        private MDataGridSortTask sorttask;
        /// <summary>
        /// The column the rows are ordered by (set by a click on its header); null keeps the
        /// source order.
        /// </summary>
        public MDataGridSortTask SortTask
        {
            get { return sorttask; }
            set
            {
                // Every assignment rebuilds the rows, even one that sets the same task again.
                sorttask = value;
                InvalidateItems();
            }
        }

        public ControlTemplate TemplateX0 { get; set; }
        public ControlTemplate Template0Y { get; set; }

        /// <summary>
        /// Whether the context menu offers the row commands (create, insert, remove, move).
        /// </summary>
        public bool CanMenuEdit
        {
            get { return canmenuedit; }
            set
            {
                canmenuedit = value;
                // The menu is swapped only when the current ContextMenu is this grid's own or
                // none, so a menu set by the owner is never replaced or removed.
                if (!value && ContextMenu == editmenu) ContextMenu = null;
                if (value && ContextMenu == null) ContextMenu = editmenu;
            }
        }
        private bool canmenuedit = true;
        private readonly ContextMenu editmenu = new ContextMenu();

        /// <summary>
        /// The row commands of the context menu; each asks the owner (CanExecute) before it is
        /// offered and runs on the selected rows.
        /// </summary>
        private void CreateEditMenu()
        {
            var commands = new (Enum_MUICommand, string)[]
            {
                (Enum_MUICommand.DataGrid_Insert, Properties.Resources.MDataGrid_Insert),
                (Enum_MUICommand.DataGrid_Remove, Properties.Resources.MDataGrid_Remove),
                (Enum_MUICommand.DataGrid_MoveUp, Properties.Resources.MDataGrid_MoveUp),
                (Enum_MUICommand.DataGrid_MoveDown, Properties.Resources.MDataGrid_MoveDown),
                (Enum_MUICommand.DataGrid_MoveTop, Properties.Resources.MDataGrid_MoveTop),
                (Enum_MUICommand.DataGrid_MoveBottom, Properties.Resources.MDataGrid_MoveBottom),
            };
            foreach (var (command, header) in commands)
            {
                var item = new MenuItem() { Header = header, Tag = command };
                // With nothing selected the command targets row 0 with a count of 1. For example,
                // a selection with Y 4 and H 3 runs on rows 4 to 6.
                item.Click += (s, e) => Execute(command, Math.Max(0, SelectedRect.Y), Math.Max(1, SelectedRect.H));
                editmenu.Items.Add(item);
            }
            // Each time the menu opens, every item is enabled or disabled by the owner's
            // CanExecute answer for the current selection, so changes to the list since the last
            // opening are reflected.
            editmenu.Opened += (s, e) =>
            {
                foreach (MenuItem item in editmenu.Items)
                {
                    var ask = new MDataGridCommandCanExecuteEventArgs((Enum_MUICommand)item.Tag, Math.Max(0, SelectedRect.Y), Math.Max(1, SelectedRect.H));
                    CanExecute?.Invoke(this, ask);
                    item.IsEnabled = ask.CanExecute;
                }
            };
            ContextMenu = editmenu;
        }

        public static readonly DependencyProperty HeaderTextAlignmentProperty = DependencyProperty.Register(nameof(HeaderTextAlignment), typeof(TextAlignment), typeof(MDataGrid), new PropertyMetadata(TextAlignment.Left));
        public TextAlignment HeaderTextAlignment { get => (TextAlignment)GetValue(HeaderTextAlignmentProperty); set => SetValue(HeaderTextAlignmentProperty, value); }

        public static readonly DependencyProperty ItemTextAlignmentProperty = DependencyProperty.Register(nameof(ItemTextAlignment), typeof(TextAlignment), typeof(MDataGrid), new PropertyMetadata(TextAlignment.Left, OnPropertyChanged_ItemTextAlignment));
        public TextAlignment ItemTextAlignment { get => (TextAlignment)GetValue(ItemTextAlignmentProperty); set => SetValue(ItemTextAlignmentProperty, value); }
        private static void OnPropertyChanged_ItemTextAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Views take alignment from the grid, so a change refreshes every view now in the
            // panel.
            if (d is MDataGrid g) g.InvalidateViews();
        }

        /// <summary>
        /// The font of the header and row-number rulers.
        /// </summary>
        public void SetRulerFont(Typeface typeface, double size)
        {
            foreach (FrameworkElement ruler in new FrameworkElement[] { rulerx0, ruler0y })
            {
                TextElement.SetFontFamily(ruler, typeface.FontFamily);
                TextElement.SetFontStyle(ruler, typeface.Style);
                TextElement.SetFontWeight(ruler, typeface.Weight);
                TextElement.SetFontStretch(ruler, typeface.Stretch);
                TextElement.SetFontSize(ruler, size);
            }
        }

        public IList<Brush> BrushList { get; set; }

        public Brush GetBrushListItem(int id)
        {
            // Out-of-range ids, including negative ones, and a missing list give null rather than
            // throwing.
            if (BrushList == null || id < 0 || id >= BrushList.Count) return null;
            return BrushList[id];
        }

        #endregion

        #region events

        public event MDataGridSelectionChangedEventHandler SelectionChanged;
        public event RoutedEventHandler ItemsChanged;
        public event MDataGridCreateEventHandler Creating;
        public event MDataGridCreateEventHandler Created;
        public event MDataGridEditEventHandler EditStart;
        public event MDataGridEditEventHandler EditEnd;
        public event MDataGridCommandCanExecuteEventHandler CanExecute;
        public event MDataGridCommandEventHandler Executed;
        public event MDataGridExpandDraggingEventHandler ExpandDragging;
        public event MDataGridExpandDropEventHandler ExpandDrop;

        /// <summary>
        /// Forwarders that other grid parts call, so the public events are raised with this grid as
        /// the sender.
        /// </summary>
        internal void IvEditStart(object item, MDataGridColumn column) { EditStart?.Invoke(this, new MDataGridEditEventArgs(item, column)); }
        internal void IvEditEnd(object item, MDataGridColumn column) { EditEnd?.Invoke(this, new MDataGridEditEventArgs(item, column)); }
        internal void IvExpandDragging(MDataGridExpandDraggingEventArgs e) { ExpandDragging?.Invoke(this, e); }
        internal void IvExpandDrop(MDataGridExpandDropEventArgs e) { ExpandDrop?.Invoke(this, e); }

        /// <summary>
        /// Asks the owner (CanExecute) and, unless refused, has it run the command on its list.
        /// </summary>
        public void Execute(Enum_MUICommand command, int start, int count)
        {
            var ask = new MDataGridCommandCanExecuteEventArgs(command, start, count);
            CanExecute?.Invoke(this, ask);
            // When the owner refuses, or leaves CanExecute unset, Executed is not raised; the menu
            // and any caller share this check.
            if (!ask.CanExecute) return;
            Executed?.Invoke(this, new MDataGridCommandEventArgs(command, start, count));
        }

        #endregion

        #region items

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While frozen, notifications are dropped rather than queued; unfreezing rebuilds once
            // from the current list.
            if (!IsFreeze) InvalidateItems();
        }

        /// <summary>
        /// Rebuilds the rows even while IsFreeze is set.
        /// </summary>
        public void InvalidateItemsForce()
        {
            InvalidateItems();
        }

        public void InvalidateItems()
        {
            // A source that is an IList is wrapped as it is; any other IEnumerable is copied into
            // a list once, and a null source gives an empty one.
            IList list = ItemsSource as IList ?? ItemsSource?.Cast<object>().ToList() ?? (IList)new object[] { };
            // A SortTask whose ColumnId is outside the columns is ignored, and the source order is
            // kept.
            if (SortTask != null && SortTask.ColumnId >= 0 && SortTask.ColumnId < Columns.Count)
                list = Sort(list, Columns[SortTask.ColumnId], SortTask.E == Enum_MDataGridSortTask.Decrease);
            (Items as IDisposable)?.Dispose();
            // The old wrapper is disposed before the new one is built; after it the panel is
            // refreshed and ItemsChanged tells listeners.
            Items = new MDataGridItemsCollection(this, list);
            scanner?.IvChanged();
            ItemsChanged?.Invoke(this, new RoutedEventArgs());
            // A selection below the new last row moves to the last row. With no rows,
            // SelectLine(-1) reaches SetSelection and empties the selection.
            if (SelectedRect.Y >= Items.Count) SelectLine(Items.Count - 1);
        }

        /// <summary>
        /// A copy of the rows ordered by the value the column's Binding reads from each, compared
        /// by the column's ObjectComparer, else as comparable values, else as text.
        /// </summary>
        private static IList Sort(IList list, MDataGridColumn column, bool decrease)
        {
            var getter = new MDataGridValueGetter();
            // Each row is paired with its sort key once, before ordering. Without a Binding the
            // key is the row object itself.
            var keyed = list.Cast<object>().Select(item =>
            {
                object value = item;
                if (column.Binding is Binding binding)
                {
                    // The clone is bound one time to the row and read at once through a helper
                    // dependency object. The binding is then cleared so the next row starts clean,
                    // and the column's own Binding is never changed.
                    Binding b = binding.Clone();
                    b.Source = item;
                    b.Mode = BindingMode.OneTime;
                    BindingOperations.SetBinding(getter, MDataGridValueGetter.ValueProperty, b);
                    value = getter.Value;
                    BindingOperations.ClearBinding(getter, MDataGridValueGetter.ValueProperty);
                }
                return new KeyValuePair<object, object>(value, item);
            }).ToList();
            IComparer comparer = column.ObjectComparer;
            Comparison<KeyValuePair<object, object>> compare = (a, b) =>
            {
                if (comparer != null) return comparer.Compare(a.Key, b.Key);
                // The typed comparison is used only when both keys have the same runtime type.
                // Mixed types, and nulls, fall back to comparing their text in the current
                // culture.
                if (a.Key is IComparable ca && a.Key?.GetType() == b.Key?.GetType()) return ca.CompareTo(b.Key);
                return string.Compare(a.Key?.ToString(), b.Key?.ToString(), StringComparison.CurrentCulture);
            };
            // OrderBy keeps equal keys in source order, and a decreasing sort reverses that whole
            // list. For example, keys [2, 1, 2] ordered decreasing give the second 2, then the
            // first 2, then the 1.
            var ordered = keyed.OrderBy(k => k, Comparer<KeyValuePair<object, object>>.Create(compare)).Select(k => k.Value).ToList();
            if (decrease) ordered.Reverse();
            return ordered;
        }

        /// <summary>
        /// The first column is the row header when its E has Row.
        /// </summary>
        public bool HasLeftRow()
        {
            // An empty Columns collection has no row header.
            return Columns.Count > 0 && (Columns[0].E & Enum_MDataGridColumn.Row) != 0;
        }

        public object CreateItem(MDataGridColumn column, string text)
        {
            var e = new MDataGridCreateEventArgs(column, text);
            // Creating handlers build the item and put it in NewItem. Created follows only when
            // one did, and the result is null when none did.
            Creating?.Invoke(this, e);
            if (e.NewItem != null) Created?.Invoke(this, e);
            return e.NewItem;
        }

        public object CreateItem(MDataGridColumn column, object newitem)
        {
            // Here a ready item is offered; a Creating handler may replace it, or clear it so that
            // nothing is created.
            var e = new MDataGridCreateEventArgs(column) { NewItem = newitem };
            Creating?.Invoke(this, e);
            if (e.NewItem != null) Created?.Invoke(this, e);
            return e.NewItem;
        }

        #endregion

        #region selection

        private bool selecting;

        public bool IsMulti()
        {
            // One cell selected, or none, is not a multi selection.
            return SelectedRect.W > 1 || SelectedRect.H > 1;
        }

        public bool IsSelected(int x, int y)
        {
            IntRect r = SelectedRect;
            // An empty rectangle selects nothing, whatever the row or column.
            if (r.W <= 0 || r.H <= 0) return false;
            bool row = y >= r.Y && y < r.Y + r.H;
            // In full-line mode every column of a selected row counts, so x is ignored.
            if ((E & Enum_MDataGrid.FullLineSelecting) != 0) return row;
            return row && x >= r.X && x < r.X + r.W;
        }

        public bool IsPlotSelected(int x, int y)
        {
            // True only for the anchor cell, and only while it lies inside the selection.
            return IsSelected(x, y) && x == multix && y == multiy;
        }

        public void Select(int x, int y)
        {
            // Select is the only place that moves the anchor; extensions keep it, so repeated
            // Multi calls all grow from the same cell.
            multix = x; multiy = y;
            SetSelection(new IntRect(x, y, 1, 1));
        }

        /// <summary>
        /// Extends the selection from the last selected cell to (x, y).
        /// </summary>
        public void Multi(int x, int y)
        {
            // With no anchor yet, the first extension acts as a plain select.
            if (multix < 0 || multiy < 0) { Select(x, y); return; }
            int x0 = Math.Min(x, multix), y0 = Math.Min(y, multiy);
            // The rectangle spans the anchor and (x, y) in either direction. An anchor (2,5) and
            // target (0,3) give X 0, Y 3, W 3, H 3.
            SetSelection(new IntRect(x0, y0, Math.Abs(x - multix) + 1, Math.Abs(y - multiy) + 1));
        }

        public void SelectLine(int y)
        {
            // The current column is kept when changing rows, and column 0 is used when nothing is
            // selected.
            Select(Math.Max(0, SelectedRect.X), y);
        }

        public void MultiLine(int y)
        {
            // Extends downward or upward from the anchor's column, with column 0 when there is no
            // anchor.
            Multi(multix < 0 ? 0 : multix, y);
        }

        public void SelectUp()
        {
            // Moves to the row above the top of the selection, ending any multi selection; on row
            // 0 nothing changes.
            if (SelectedRect.Y > 0) SelectLine(SelectedRect.Y - 1);
        }

        public void SelectDown()
        {
            // Moves to the row below the bottom of the selection. A selection of rows 3 to 5 (Y 3,
            // H 3) goes to row 6, if that row exists.
            if (SelectedRect.Y + SelectedRect.H < Items.Count) SelectLine(SelectedRect.Y + SelectedRect.H);
        }

        private void SetSelection(IntRect rect)
        {
            // A row outside Items clears the selection instead of keeping an invalid rectangle.
            // This is how SelectLine(-1) on an empty table ends up with nothing selected.
            if (rect.Y < 0 || rect.Y >= Items.Count) rect = new IntRect(0, 0, 0, 0);
            IntRect old = SelectedRect;
            SelectedRect = rect;
            selecting = true;
            // SelectedItem follows the top row of the rectangle, or null when empty, and the
            // selecting flag stops its callback from calling Select again.
            SelectedItem = rect.H > 0 ? Items[rect.Y] : null;
            selecting = false;
            SelectionChanged?.Invoke(this, new MDataGridSelectionChangedEventArgs(old, rect, old.Y, rect.Y, old.X, rect.X));
            // The event carries the old and new rectangles plus their rows and columns, and then
            // the view scrolls to the new top-left cell.
            if (rect.H > 0) gridxy.ScrollIntoView(Math.Max(0, rect.X), rect.Y);
            InvalidateViews();
        }

        private void InvalidateViews()
        {
            // Every view now in the panel redraws its base, so the highlight follows the new
            // selection.
            foreach (var view in FindViews(gridxy)) view.UpdateBase();
        }

        private static IEnumerable<MDataGridView> FindViews(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // The search does not descend into a view, so a view nested inside another view is
                // not found.
                if (child is MDataGridView view) yield return view;
                else foreach (var v in FindViews(child)) yield return v;
            }
        }

        /// <summary>
        /// The items of the selected rows, top to bottom.
        /// </summary>
        public IList<object> SelectedItems
        {
            get
            {
                var list = new List<object>();
                // Rows are clamped to Items and negative rows are skipped; the trailing
                // MDataGridNewline row is left out, so a selection on it alone gives an empty
                // list.
                for (int y = SelectedRect.Y; y < SelectedRect.Y + SelectedRect.H && y < Items.Count; y++)
                    if (y >= 0 && !(Items[y] is MDataGridNewline)) list.Add(Items[y]);
                return list;
            }
        }

        /// <summary>
        /// -1 when nothing is selected, so the scroll helpers below do nothing then.
        /// </summary>
        public int SelectedRow { get { return SelectedRect.H > 0 ? SelectedRect.Y : -1; } }

        public void SelectIntoView()
        {
            if (SelectedRow >= 0) gridxy.ScrollIntoView(Math.Max(0, SelectedRect.X), SelectedRow);
        }

        public void SelectIntoCenter()
        {
            if (SelectedRow >= 0) gridxy.ScrollCenter(Math.Max(0, SelectedRect.X), SelectedRow);
        }

        /// <summary>
        /// The first shown column and row and how many are shown.
        /// </summary>
        public IntRect GetVisibleRect()
        {
            // The panel's X, Y, VW and VH are taken as they stand.
            return new IntRect(gridxy.X, gridxy.Y, gridxy.VW, gridxy.VH);
        }

        public void SetLeftTop(int x, int y)
        {
            // Writes straight to the panel; the rulers then follow through their bindings.
            gridxy.X = x;
            gridxy.Y = y;
        }

        public void MouseTaskEnter(int x, int y)
        {
            // During a fill drag, moving over a cell with the button held extends the drag. With
            // the button up the drag ends without filling, as the button-up event was missed.
            if (dragtask != null)
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed) DragExpandTo(y);
                else DragExpandLeave(false);
                return;
            }
            // Outside a drag, moving over cells with the button held grows the selection from the
            // anchor, which gives drag-selection.
            if (Mouse.LeftButton == MouseButtonState.Pressed) Multi(x, y);
        }

        #region drag expand

        private MDataGridDragExpandButton dragbutton;
        private MDataGridDragExpandTask dragtask;

        /// <summary>
        /// The fill handle was pressed: the selected cells of the selection's first column are
        /// dragged down, and the main window shows the dashed outline (GetDragExpandViewContext).
        /// </summary>
        private void DragExpandEnter()
        {
            IntRect r = SelectedRect;
            // Nothing starts unless CanDragExpand is set and a cell is selected; the drag always
            // uses the selection's first column and its rows.
            if (!CanDragExpand || r.W <= 0 || r.H <= 0) return;
            dragtask = new MDataGridDragExpandTask(r.X, r.Y, r.H);
            IsDragMode = true;
            App.MW?.DataGridExpand_Open(this);
            // Starting at the selection's own last row gives Expand 0, so the owner is asked for a
            // preview at once with nothing added yet.
            DragExpandTo(r.Y + r.H - 1);
        }

        /// <summary>
        /// The cell row under the mouse sets how many rows past the selection are filled; the
        /// owner (ExpandDragging) gives the text the furthest row would get.
        /// </summary>
        private void DragExpandTo(int y)
        {
            var t = dragtask;
            // Rows above the selection's last row count as 0. With Start 3 and Count 2 the last
            // row is 4, so the mouse on row 7 gives Expand 3.
            t.Expand = Math.Max(0, y - (t.Start + t.Count - 1));
            var e = new MDataGridExpandDraggingEventArgs(t.Column, t.Start, t.Count, t.Expand);
            IvExpandDragging(e);
            t.Text = e.Text;
        }

        /// <summary>
        /// Ends the drag; with drop set and rows dragged over, the owner fills them (ExpandDrop).
        /// </summary>
        private void DragExpandLeave(bool drop)
        {
            var t = dragtask;
            // The task is cleared before the owner is called, so a drop handler sees the grid
            // already out of drag mode.
            dragtask = null;
            IsDragMode = false;
            App.MW?.DataGridExpand_Close();
            // Releasing over the selection itself (Expand 0) closes the outline without asking the
            // owner to fill anything.
            if (drop && t != null && t.Expand > 0)
            {
                IvExpandDrop(new MDataGridExpandDropEventArgs(t.Column, t.Start, t.Count, t.Expand));
            }
        }

        /// <summary>
        /// The dashed outline of the drag (from the selection's first cell to the furthest row) and
        /// the furthest cell with its preview text, in the window's coordinates.
        /// </summary>
        public MDataGridDragExpandViewContext GetDragExpandViewContext()
        {
            var ctx = new MDataGridDragExpandViewContext();
            var t = dragtask;
            var root = Window.GetWindow(this);
            // Without a drag or a window, an empty context is returned.
            if (t == null || root == null) return ctx;
            // The hit test counts columns without the row header, as the fill handle does.
            int hx = t.Column - (HasLeftRow() ? 1 : 0);
            // The furthest row reached. Start 3, Count 2 and Expand 3 give row 7.
            int last = t.Start + t.Count - 1 + t.Expand;
            Point p0 = GetRelatePoint(root, hx, t.Start, false, false);
            // The outline runs from the top-left of the first cell to the bottom-right of the
            // furthest one; the text box covers only that furthest cell.
            Point p1 = GetRelatePoint(root, hx, last, true, true);
            ctx.Rect = new Rect(p0, p1);
            ctx.RectText = new Rect(GetRelatePoint(root, hx, last, false, false), p1);
            ctx.Text = t.Text;
            return ctx;
        }

        #endregion

        public MVirStackHitTestReport HitLogic(int x, int y)
        {
            return gridxy.HitLogic(x, y);
        }

        /// <summary>
        /// The point of cell (tx, ty) relative to the given element; right and bottom take the
        /// far edge of the cell instead of its near one.
        /// </summary>
        public Point GetRelatePoint(UIElement relative, int tx, int ty, bool right, bool bottom)
        {
            MVirStackHitTestReport report = gridxy.HitLogic(tx, ty);
            // A cell with no element behind it (a null report or HitUI) gives the point (0,0).
            if (report?.HitUI == null) return new Point();
            var ui = report.HitUI;
            Point p = new Point(right ? ui.RenderSize.Width : 0, bottom ? ui.RenderSize.Height : 0);
            // The corner is found in the cell's own coordinates and then translated, so the result
            // follows scrolling and any transforms.
            return ui.TranslatePoint(p, relative);
        }

        #endregion

        #region keyboard, column resize

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Column 0 stands in for no column. The row may be 0 with nothing selected, so Down
            // from an empty selection goes to row 1.
            int x = Math.Max(0, SelectedRect.X), y = SelectedRect.Y;
            int xcount = scanner?.XCount ?? 0;
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            switch (e.Key)
            {
                // Shift with Up or Down extends from the anchor. Left and Right ignore Shift and
                // always move a single cell, within the scanner's column count.
                case Key.Up: if (y > 0) { if (shift) MultiLine(y - 1); else Select(x, y - 1); } break;
                case Key.Down: if (y + 1 < Items.Count) { if (shift) MultiLine(y + 1); else Select(x, y + 1); } break;
                case Key.Left: if (x > 0) Select(x - 1, y); break;
                case Key.Right: if (x + 1 < xcount) Select(x + 1, y); break;
                // Keys not handled here are not marked handled, so they keep routing to other
                // handlers.
                default: return;
            }
            e.Handled = true;
        }

        internal void ColumnResizeEnter(MDataGridColumn column, Enum_MDataGridResizeMode mode)
        {
            resizetask = new MDataGridColumnResizeTask(Mouse.GetPosition(this), column, mode);
            // Capturing the mouse keeps move and button-up events coming to the grid while the
            // pointer leaves the header, until the button is released.
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizetask == null) return;
            // The width is SV plus the mouse's X minus SP.X, then kept within MinWidth and
            // MaxWidth. SV 100, SP.X 50 and a mouse at 80 give 130.
            double width = resizetask.SV + e.GetPosition(this).X - resizetask.SP.X;
            var column = resizetask.Column;
            column.Width = Math.Max(column.MinWidth, Math.Min(column.MaxWidth, width));
            // Each move refreshes the panel, so the cells follow the column as it is dragged.
            scanner?.IvChanged();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // A button-up during a fill drag fills the rows; the resize is then ended and the
            // capture taken in ColumnResizeEnter is released.
            if (dragtask != null) DragExpandLeave(true);
            if (resizetask == null) return;
            resizetask = null;
            ReleaseMouseCapture();
        }

        #endregion
    }
}
