/*
 * Shows a flat item list as a grid of cells laid out row by row, with as many cells per row as
 * there are entries in Columns, and tracks one selected cell. Items is filled from ItemsSource,
 * used directly when it is an IList and copied otherwise, and is kept current through
 * collection-change notifications; each refresh calls the scanner's IvChanged, raises ItemsChanged
 * and recomputes SelectedItem. OnApplyTemplate picks up the corner container, two rulers and an
 * MVirStack whose item provider is an MListGridScanner built over this control, and the rulers
 * follow that stack's measure and arrange events. Arrow keys and Select(object) both end in
 * Select(x, y), which updates the selection, raises SelectionChanged and scrolls the cell into
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Draverio.Common.UI.ListGrids;
using Draverio.Common.Maths;

namespace Draverio.Common.UI
{
	public class MListGrid : Control
	{
		public MListGrid()
		{
			// FindResource throws if no resource with this key is reachable, so the control cannot
			// be built without it.
			Template = (ControlTemplate)FindResource("Template_MListGrid");
			// Columns has a null default in its metadata, so each instance gets its own collection
			// here rather than sharing one; GetItem and Select(object) read Columns.Count and need
			// it set.
			Columns = new ObservableCollection<object>();

			// Being focusable lets keyboard focus land here, so that OnKeyDown receives the arrow
			// keys; FocusVisualStyle is cleared so no focus rectangle is drawn.
			Focusable = true;
			FocusVisualStyle = null;
		}

		#region E

		/// <summary>
		/// Flag value tested against Enum_MListGrid.LadValBox and Enum_MListGrid.EditableMask in
		/// UpdateBinding; any change reapplies the binding modes.
		/// </summary>
		public static readonly DependencyProperty EProperty
			= DependencyProperty.Register(
				nameof(E),
				typeof(Enum_MListGrid),
				typeof(MListGrid),
				new PropertyMetadata(Enum_MListGrid.None, OnPropertyChanged_E));
		public Enum_MListGrid E
		{
			get { return (Enum_MListGrid)GetValue(EProperty); }
			set { SetValue(EProperty, value); }
		}
		private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnEChanged(e);
		}
		protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateBinding();
		}

		#endregion
		#region ItemsSource

		public static readonly DependencyProperty ItemsSourceProperty
			= DependencyProperty.Register(
				nameof(ItemsSource),
				typeof(IEnumerable),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
		private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnItemsSourceChanged(e);
		}
		protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
		{
			// The handler is removed from the old collection before Items is rebuilt and added to
			// the new one after, so only the current source triggers OnCollectionChanged. When the
			// new value is null, InvalidateItems returns early and Items keeps its previous list.
			if (e.OldValue is INotifyCollectionChanged)
				((INotifyCollectionChanged)e.OldValue).CollectionChanged -= OnCollectionChanged;
			InvalidateItems();
			if (e.NewValue is INotifyCollectionChanged)
				((INotifyCollectionChanged)e.NewValue).CollectionChanged += OnCollectionChanged;
		}

		#endregion
		#region Items

		/// <summary>
		/// Holds the items in row-major order, so the cell at column x and row y is Items[y *
		/// Columns.Count + x]. It is set only by InvalidateItems, and its change callback runs only
		/// when a different list reference is assigned.
		/// </summary>
		public static readonly DependencyProperty ItemsProperty
			= DependencyProperty.Register(
				nameof(Items),
				typeof(IList),
				typeof(MListGrid),
				new PropertyMetadata(new object[] { }, OnPropertyChanged_Items));
		public IList Items
		{
			get { return (IList)GetValue(ItemsProperty); }
			private set { SetValue(ItemsProperty, value); }
		}
		private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnItemsChanged(e);
		}
		protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
		{
			// The scanner exists only after the template supplied PART_GridXY, hence the null
			// check.
			scanner?.IvChanged();
			IvItemsChanged();
			// Runs after the new list is in place, so the selected row and column are looked up in
			// the new items; the selection indexes themselves are kept.
			InvalidateSelectedItem();
		}

		#endregion
		#region Columns

		public static readonly DependencyProperty ColumnsProperty
			= DependencyProperty.Register(
				nameof(Columns),
				typeof(ObservableCollection<object>),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_Columns));
		public ObservableCollection<object> Columns
		{
			get { return (ObservableCollection<object>)GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}
		private static void OnPropertyChanged_Columns(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnColumnsChanged(e);
		}
		protected virtual void OnColumnsChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region ColumnWidth

		public static readonly DependencyProperty ColumnWidthProperty
			= DependencyProperty.Register(
				nameof(ColumnWidth),
				typeof(double),
				typeof(MListGrid),
				new PropertyMetadata(64d, OnPropertyChanged_ColumnWidth));
		public double ColumnWidth
		{
			get { return (double)GetValue(ColumnWidthProperty); }
			set { SetValue(ColumnWidthProperty, value); }
		}
		private static void OnPropertyChanged_ColumnWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnColumnWidthChanged(e);
		}
		protected virtual void OnColumnWidthChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region Template00

		public static readonly DependencyProperty Template00Property
			= DependencyProperty.Register(
				nameof(Template00),
				typeof(ControlTemplate),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_Template00));
		public ControlTemplate Template00
		{
			get { return (ControlTemplate)GetValue(Template00Property); }
			set { SetValue(Template00Property, value); }
		}
		private static void OnPropertyChanged_Template00(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnTemplate00Changed(e);
		}
		protected virtual void OnTemplate00Changed(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region TemplateX0

		public static readonly DependencyProperty TemplateX0Property
			= DependencyProperty.Register(
				nameof(TemplateX0),
				typeof(ControlTemplate),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_TemplateX0));
		public ControlTemplate TemplateX0
		{
			get { return (ControlTemplate)GetValue(TemplateX0Property); }
			set { SetValue(TemplateX0Property, value); }
		}
		private static void OnPropertyChanged_TemplateX0(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnTemplateX0Changed(e);
		}
		protected virtual void OnTemplateX0Changed(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region Template0Y

		public static readonly DependencyProperty Template0YProperty
			= DependencyProperty.Register(
				nameof(Template0Y),
				typeof(ControlTemplate),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_Template0Y));
		public ControlTemplate Template0Y
		{
			get { return (ControlTemplate)GetValue(Template0YProperty); }
			set { SetValue(Template0YProperty, value); }
		}
		private static void OnPropertyChanged_Template0Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnTemplate0YChanged(e);
		}
		protected virtual void OnTemplate0YChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region TemplateXY

		public static readonly DependencyProperty TemplateXYProperty
			= DependencyProperty.Register(
				nameof(TemplateXY),
				typeof(ControlTemplate),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_TemplateXY));
		public ControlTemplate TemplateXY
		{
			get { return (ControlTemplate)GetValue(TemplateXYProperty); }
			set { SetValue(TemplateXYProperty, value); }
		}
		private static void OnPropertyChanged_TemplateXY(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnTemplateXYChanged(e);
		}
		protected virtual void OnTemplateXYChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region SelectedItem

		public static readonly DependencyProperty SelectedItemProperty
			= DependencyProperty.Register(
				nameof(SelectedItem),
				typeof(object),
				typeof(MListGrid),
				new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			private set { SetValue(SelectedItemProperty, value); }
		}
		private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnSelectedItemChanged(e);
		}
		protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region SelectedRect

		/// <summary>
		/// Single-cell rectangle written by Select as (column, row, 1, 1); it starts as an all-zero
		/// rectangle while SelectedRow and SelectedColumn start at -1.
		/// </summary>
		public static readonly DependencyProperty SelectedRectProperty
			= DependencyProperty.Register(
				nameof(SelectedRect),
				typeof(IntRect),
				typeof(MListGrid),
				new PropertyMetadata(new IntRect(0, 0, 0, 0), OnPropertyChanged_SelectedRect));
		public IntRect SelectedRect
		{
			get { return (IntRect)GetValue(SelectedRectProperty); }
			private set { SetValue(SelectedRectProperty, value); }
		}
		private static void OnPropertyChanged_SelectedRect(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnSelectedRectChanged(e);
		}
		protected virtual void OnSelectedRectChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region SelectedRow

		/// <summary>
		/// -1 means no row is selected; GetItem then computes a negative index and SelectedItem
		/// stays null.
		/// </summary>
		public static readonly DependencyProperty SelectedRowProperty
			= DependencyProperty.Register(
				nameof(SelectedRow),
				typeof(int),
				typeof(MListGrid),
				new PropertyMetadata(-1, OnPropertyChanged_SelectedRow));
		public int SelectedRow
		{
			get { return (int)GetValue(SelectedRowProperty); }
			private set { SetValue(SelectedRowProperty, value); }
		}
		private static void OnPropertyChanged_SelectedRow(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnSelectedRowChanged(e);
		}
		protected virtual void OnSelectedRowChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region SelectedColumn

		public static readonly DependencyProperty SelectedColumnProperty
			= DependencyProperty.Register(
				nameof(SelectedColumn),
				typeof(int),
				typeof(MListGrid),
				new PropertyMetadata(-1, OnPropertyChanged_SelectedColumn));
		public int SelectedColumn
		{
			get { return (int)GetValue(SelectedColumnProperty); }
			private set { SetValue(SelectedColumnProperty, value); }
		}
		private static void OnPropertyChanged_SelectedColumn(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MListGrid) ((MListGrid)d).OnSelectedColumnChanged(e);
		}
		protected virtual void OnSelectedColumnChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Each setter below stores the binding and calls UpdateBinding, which adjusts the Mode of
		/// the instance it was given.
		/// </summary>
		private BindingBase binding;
		private BindingBase readonlytextbinding;
		private BindingBase readonlyfontbinding;
		private BindingBase itemssourcebinding;
		private BindingBase errorbinding;
		public BindingBase Binding
		{
			get { return binding; }
			set
			{
				binding = value;
				UpdateBinding();
			}
		}
		public BindingBase ReadonlyTextBinding
		{
			get { return readonlytextbinding; }
			set
			{
				readonlytextbinding = value;
				UpdateBinding();
			}
		}
		public BindingBase ReadonlyFontBinding
		{
			get { return readonlyfontbinding; }
			set
			{
				readonlyfontbinding = value;
				UpdateBinding();
			}
		}
		public BindingBase ItemsSourceBinding
		{
			get { return itemssourcebinding; }
			set
			{
				itemssourcebinding = value;
				UpdateBinding();
			}
		}
		public BindingBase ErrorBinding
		{
			get { return errorbinding; }
			set
			{
				errorbinding = value;
				UpdateBinding();
			}
		}

		private FrameworkElement container00;
		private MListGridRulerX0 rulerx0;
		private MListGridRuler0Y ruler0y;
		private MVirStack gridxy;
		private MListGridScanner scanner;
		internal FrameworkElement Container00 { get { return container00; } }
		internal MListGridRulerX0 RulerX0 { get { return rulerx0; } }
		internal MListGridRuler0Y Ruler0Y { get { return ruler0y; } }
		internal MVirStack GridXY { get { return gridxy; } }
		internal MListGridScanner Scanner { get { return scanner; } }
		/// <summary>
		/// Every part is optional: a missing or mistyped part leaves its field null, and the null
		/// checks elsewhere skip that feature.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			DependencyObject o;
			if ((o = GetTemplateChild("PART_Container00")) is FrameworkElement)
			{
				container00 = (FrameworkElement)o;
				Invalidate00();
			}
			if ((o = GetTemplateChild("PART_RulerX0")) is MListGridRulerX0)
			{
				rulerx0 = (MListGridRulerX0)o;
			}
			if ((o = GetTemplateChild("PART_Ruler0Y")) is MListGridRuler0Y)
			{
				ruler0y = (MListGridRuler0Y)o;
			}
			if ((o = GetTemplateChild("PART_GridXY")) is MVirStack)
			{
				gridxy = (MVirStack)o;
				// A new scanner is created on each template application with PART_GridXY present;
				// until then GetLineCount returns 0 and arrow keys do nothing.
				scanner = new MListGridScanner(this);
				gridxy.ItemProvider = scanner;
				gridxy.Measured += OnGridXYMeasured;
				gridxy.Arranged += OnGridXYArranged;
				gridxy.Scrolled += OnGridXYScrolled;
			}
		}
		/// <summary>
		/// Called from OnApplyTemplate only; OnTemplate00Changed does nothing, so after changing
		/// Template00 this must be called again for the new content to show.
		/// </summary>
		public void Invalidate00()
		{
			object temp;
			temp = Template00?.LoadContent();
			// Falls back to a default MListGridView00 when Template00 is null or its content is
			// not a UIElement, so the cast to UIElement below cannot fail.
			if (!(temp is UIElement)) temp = new MListGridView00();
			// The content is placed according to the container kind: as Content, as a Decorator's
			// single Child, or as a Panel's only child after clearing it. Any other container
			// type, or no container, leaves the content unplaced.
			if (container00 is ContentControl) ((ContentControl)container00).Content = temp;
			else if (container00 is Decorator) ((Decorator)container00).Child = (UIElement)temp;
			else if (container00 is Panel)
			{
				Panel panel = (Panel)container00;
				panel.Children.Clear();
				panel.Children.Add((UIElement)temp);
			}
		}

		public int GetLineCount()
		{
			return scanner?.YCount ?? 0;
		}

		/// <summary>
		/// Maps a cell to its flat index. Example: with 3 columns, x = 1 and y = 2 give id 2 * 3 +
		/// 1 = 7, so Items[7] is returned. Any index outside the list, such as the -1/-1 start
		/// selection, gives null.
		/// </summary>
		public object GetItem(int x, int y)
		{
			int columncount = Columns.Count;
			int id = y * columncount + x;
			if (id < 0 || id >= Items.Count) return null;
			return Items[id];
		}

		/// <summary>
		/// Returns without touching Items when ItemsSource is null.
		/// </summary>
		public void InvalidateItems()
		{
			if (ItemsSource == null) return;
			IList list;
			// A non-list source is copied into a new List, so Items is a snapshot and gets a new
			// reference on every call; an IList source is used as is, so Items keeps the same
			// reference.
			if (!(ItemsSource is IList)) list = ItemsSource == null ? new object[] { } : ItemsSource.Cast<object>().ToList();
			else list = (IList)ItemsSource;
			Items = list;
		}

		/// <summary>
		/// Reads the selected column and row, which must be set before this call; Select sets them
		/// first.
		/// </summary>
		protected void InvalidateSelectedItem()
		{
			object item;
			item = GetItem(SelectedColumn, SelectedRow);
			SelectedItem = item;
		}

		/// <summary>
		/// LadValBox takes priority: when that bit is set the main binding is always OneWay, even
		/// if an editable bit is also set. Otherwise any bit in EditableMask makes it TwoWay.
		/// ReadonlyFontBinding is not changed here.
		/// </summary>
		protected void UpdateBinding()
		{
			if (Binding is Binding)
			{
				Binding binding = (Binding)Binding;
				if ((E & Enum_MListGrid.LadValBox) != 0) binding.Mode = BindingMode.OneWay;
				else binding.Mode = ((E & Enum_MListGrid.EditableMask) != 0) ? BindingMode.TwoWay : BindingMode.OneWay;
			}
			if (ReadonlyTextBinding is Binding)
			{
				Binding binding = (Binding)ReadonlyTextBinding;
				binding.Mode = BindingMode.OneWay;
			}
			if (ItemsSourceBinding is Binding)
			{
				Binding binding = (Binding)ItemsSourceBinding;
				binding.Mode = BindingMode.OneWay;
			}
			if (ErrorBinding is Binding)
			{
				Binding binding = (Binding)ErrorBinding;
				binding.Mode = BindingMode.OneWay;
			}
		}

		/// <summary>
		/// The old rectangle, row and column are captured first so the event can report both
		/// states. SelectedItem is refreshed before SelectionChanged is raised, so handlers see the
		/// new item, and scrolling happens last.
		/// </summary>
		public void Select(int x, int y)
		{
			Focus();
			Keyboard.Focus(this);
			IntRect selectedrectold = SelectedRect;
			int selectedrowold = SelectedRow;
			int selectedcolumnold = SelectedColumn;
			SelectedRect = new IntRect(x, y, 1, 1);
			SelectedRow = y;
			SelectedColumn = x;
			InvalidateSelectedItem();
			SelectionChanged?.Invoke(
				this,
				new MListGridSelectionChangedEventArgs(selectedrectold, SelectedRect, selectedrowold, SelectedRow, selectedcolumnold, SelectedColumn));
			SelectIntoView();
		}
		/// <summary>
		/// Does nothing when the item is not in Items. Example: with 3 columns, index 7 gives
		/// column 7 % 3 = 1 and row 7 / 3 = 2.
		/// </summary>
		public void Select(object item)
		{
			int id = Items.IndexOf(item);
			if (id < 0) return;
			int cc = Columns.Count;
			int column = id % cc, row = id / cc;
			Select(column, row);
		}
		/// <summary>
		/// Scrolls only when both indexes pass the bounds checks; the row is checked against
		/// Items.Count. With no grid part nothing happens.
		/// </summary>
		public void SelectIntoView()
		{
			int x = SelectedColumn, y = SelectedRow;
			if (x < 0 || x >= Columns.Count) return;
			if (y < 0 || y >= Items.Count) return;
			if (x < 0 || x >= Columns.Count) return;
			gridxy?.ScrollIntoView(x, y);
		}
		/// <summary>
		/// Same checks as SelectIntoView, but asks the grid to scroll the cell to the centre.
		/// </summary>
		public void SelectIntoCenter()
		{
			int x = SelectedColumn, y = SelectedRow;
			if (x < 0 || x >= Columns.Count) return;
			if (y < 0 || y >= Items.Count) return;
			if (x < 0 || x >= Columns.Count) return;
			gridxy?.ScrollCenter(x, y);
		}

		public event RoutedEventHandler ItemsChanged;

		public event MListGridSelectionChangedEventHandler SelectionChanged;

		public event MListGridEditEventHandler EditStart;
		public event MListGridEditEventHandler EditEnd;
		public event MListGridEditEventHandler EditCancel;

		protected void IvItemsChanged()
		{
			ItemsChanged?.Invoke(this, new RoutedEventArgs());
		}
		/// <summary>
		/// For an IList source, InvalidateItems assigns the same reference, so the Items change
		/// callback does not fire; the three steps it would run are repeated here. For a copied
		/// source, the new reference fires the callback, and running them here as well would do it
		/// twice.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			IList old = Items;
			InvalidateItems();
			if (ReferenceEquals(old, Items))
			{
				scanner?.IvChanged();
				IvItemsChanged();
				InvalidateSelectedItem();
			}
		}
		/// <summary>
		/// After the grid has measured, the vertical ruler is re-measured and both rulers take the
		/// grid's first and overflow sizes.
		/// </summary>
		private void OnGridXYMeasured(object sender, RoutedEventArgs e)
		{
			ruler0y?.InvalidateMeasure();
			IvRuler();
		}
		private void OnGridXYArranged(object sender, RoutedEventArgs e)
		{
			ruler0y?.InvalidateArrange();
		}
		private void OnGridXYScrolled(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Only called from the grid's Measured event, so gridxy is set whenever this runs.
		/// </summary>
		protected void IvRuler()
		{
			if (rulerx0 != null)
			{
				rulerx0.FirstWidth = gridxy.UI_In.GetFirstWidth();
				rulerx0.OverflowWidth = gridxy.GetOverflowWidth();
			}
			if (ruler0y != null)
			{
				ruler0y.FirstHeight = gridxy.UI_In.GetFirstHeight();
				ruler0y.OverflowHeight = gridxy.GetOverflowHeight();
			}
		}

		/// <summary>
		/// The three Iv methods below let internal callers raise the edit events, each with the
		/// item being edited.
		/// </summary>
		internal void IvEditStart(object item)
		{
			MListGridEditEventArgs e = new MListGridEditEventArgs(item);
			EditStart?.Invoke(this, e);
		}
		internal void IvEditEnd(object item)
		{
			MListGridEditEventArgs e = new MListGridEditEventArgs(item);
			EditEnd?.Invoke(this, e);
		}
		internal void IvEditCancel(object item)
		{
			MListGridEditEventArgs e = new MListGridEditEventArgs(item);
			EditCancel?.Invoke(this, e);
		}

		/// <summary>
		/// Each arrow moves the selection by one cell and stops at the edges: left and up stop at
		/// 0, right and down at the scanner's XCount and YCount. Without a scanner, no key moves
		/// the selection.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.Key)
			{
				case Key.Left:
					if (scanner != null && SelectedColumn > 0)
						Select(SelectedColumn - 1, SelectedRow);
					break;
				case Key.Right:
					if (scanner != null && SelectedColumn + 1 < scanner.XCount)
						Select(SelectedColumn + 1, SelectedRow);
					break;
				case Key.Up:
					if (scanner != null && SelectedRow > 0)
						Select(SelectedColumn, SelectedRow - 1);
					break;
				case Key.Down:
					if (scanner != null && SelectedRow + 1 < scanner.YCount)
						Select(SelectedColumn, SelectedRow + 1);
					break;
			}
		}
	}
}
