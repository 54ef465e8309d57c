/*
 * Describes one column of an MDataGrid as a DependencyObject: its layout settings, sorting flags,
 * link to its parent grid, a set of cell bindings and per-column events. Each dependency property
 * sends its change through a static callback into a protected virtual hook, so subclasses react by
 * overriding; in this class only the E hook does work. The binding properties are plain fields
 * whose setters, like a change of E, rerun UpdateBinding, which rewrites the Mode on each assigned
 * Binding. The internal Iv methods let code in this assembly raise the column's events with the
 * column as sender.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Threading;

	public class MDataGridColumn : DependencyObject
	{
		/// <summary>
		/// The setter is internal, so only code in this assembly attaches a column to a grid; until
		/// then Parent is null.
		/// </summary>
		public static readonly DependencyProperty ParentProperty = DependencyProperty.Register("Parent", typeof(MDataGrid), typeof(MDataGridColumn), new PropertyMetadata(null, OnPropertyChanged_Parent));
		public MDataGrid Parent
		{
			internal set { SetValue(ParentProperty, value); }
			get { return (MDataGrid)GetValue(ParentProperty); }
		}
		/// <summary>
		/// Each static change callback in this class follows this pattern: the type test skips any
		/// other DependencyObject, then the change is forwarded to the instance hook.
		/// </summary>
		private static void OnPropertyChanged_Parent(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnParentChanged(e); }
		}
		/// <summary>
		/// Empty here; override it to react whenever Parent changes, including a change back to
		/// null.
		/// </summary>
		protected virtual void OnParentChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Flag set that UpdateBinding tests bitwise; its default is None.
		/// </summary>
		public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_MDataGridColumn), typeof(MDataGridColumn), new PropertyMetadata(Enum_MDataGridColumn.None, OnPropertyChanged_E));
		public Enum_MDataGridColumn E
		{
			set { SetValue(EProperty, value); }
			get { return (Enum_MDataGridColumn)GetValue(EProperty); }
		}
		private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnEChanged(e); }
		}
		/// <summary>
		/// Because this reruns UpdateBinding, E and Binding can be assigned in either order, and
		/// whichever is assigned last settles the main binding's mode.
		/// </summary>
		protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateBinding();
		}

		public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(int), typeof(MDataGridColumn), new PropertyMetadata(0, OnPropertyChanged_ID));
		public int ID
		{
			set { SetValue(IDProperty, value); }
			get { return (int)GetValue(IDProperty); }
		}
		private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnIDChanged(e); }
		}
		protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Typed as object, so a header may be text or any other content; its default is the empty
		/// string, not null.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(MDataGridColumn), new PropertyMetadata(string.Empty, OnPropertyChanged_Header));
		public object Header
		{
			set { SetValue(HeaderProperty, value); }
			get { return GetValue(HeaderProperty); }
		}
		private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnHeaderChanged(e); }
		}
		protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Defaults are a width of 100, a minimum of 40 and no maximum. No coerce callback is
		/// registered, so nothing in this class keeps Width between MinWidth and MaxWidth.
		/// </summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(MDataGridColumn), new PropertyMetadata(100.0, OnPropertyChanged_Width));
		public double Width
		{
			set { SetValue(WidthProperty, value); }
			get { return (double)GetValue(WidthProperty); }
		}
		private static void OnPropertyChanged_Width(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnWidthChanged(e); }
		}
		protected virtual void OnWidthChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public static readonly DependencyProperty MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(double), typeof(MDataGridColumn), new PropertyMetadata(40.0, OnPropertyChanged_MinWidth));
		public double MinWidth
		{
			set { SetValue(MinWidthProperty, value); }
			get { return (double)GetValue(MinWidthProperty); }
		}
		private static void OnPropertyChanged_MinWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnMinWidthChanged(e); }
		}
		protected virtual void OnMinWidthChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(double), typeof(MDataGridColumn), new PropertyMetadata(double.PositiveInfinity, OnPropertyChanged_MaxWidth));
		public double MaxWidth
		{
			set { SetValue(MaxWidthProperty, value); }
			get { return (double)GetValue(MaxWidthProperty); }
		}
		private static void OnPropertyChanged_MaxWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnMaxWidthChanged(e); }
		}
		protected virtual void OnMaxWidthChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public static readonly DependencyProperty CanSortProperty = DependencyProperty.Register("CanSort", typeof(bool), typeof(MDataGridColumn), new PropertyMetadata(true, OnPropertyChanged_CanSort));
		public bool CanSort
		{
			set { SetValue(CanSortProperty, value); }
			get { return (bool)GetValue(CanSortProperty); }
		}
		private static void OnPropertyChanged_CanSort(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnCanSortChanged(e); }
		}
		protected virtual void OnCanSortChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public static readonly DependencyProperty IsStretchProperty = DependencyProperty.Register("IsStretch", typeof(bool), typeof(MDataGridColumn), new PropertyMetadata(false, OnPropertyChanged_IsStretch));
		public bool IsStretch
		{
			set { SetValue(IsStretchProperty, value); }
			get { return (bool)GetValue(IsStretchProperty); }
		}
		private static void OnPropertyChanged_IsStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnIsStretchChanged(e); }
		}
		protected virtual void OnIsStretchChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// No validation callback is registered, so zero or negative weights are stored as given.
		/// </summary>
		public static readonly DependencyProperty StretchWeightProperty = DependencyProperty.Register("StretchWeight", typeof(double), typeof(MDataGridColumn), new PropertyMetadata(1.0, OnPropertyChanged_StretchWeight));
		public double StretchWeight
		{
			set { SetValue(StretchWeightProperty, value); }
			get { return (double)GetValue(StretchWeightProperty); }
		}
		private static void OnPropertyChanged_StretchWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnStretchWeightChanged(e); }
		}
		protected virtual void OnStretchWeightChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// The binding properties from here on are ordinary fields, not dependency properties, so
		/// they cannot themselves be data-bound and raise no change notice. Each setter reruns
		/// UpdateBinding, and assigning null is harmless because UpdateBinding's type tests skip
		/// null.
		/// </summary>
		private BindingBase binding;
		public BindingBase Binding
		{
			set
			{ 
				binding = value;
				UpdateBinding();
			}
			get { return binding; }
		}
		private BindingBase isenabledbinding;
		public BindingBase IsEnabledBinding
		{ 
			set
			{ 
				isenabledbinding = value;
				UpdateBinding();
			}
			get { return isenabledbinding; }
		}
		private BindingBase isreadonlybinding;
		public BindingBase IsReadonlyBinding
		{
			set
			{
				isreadonlybinding = value;
				UpdateBinding();
			}
			get { return isreadonlybinding; }
		}
		private BindingBase readonlytextbinding;
		public BindingBase ReadonlyTextBinding
		{ 
			set
			{ 
				readonlytextbinding = value;
				UpdateBinding();
			}
			get { return readonlytextbinding; }
		}
		private BindingBase readonlyfontbinding;
		public BindingBase ReadonlyFontBinding
		{
			set
			{
				readonlyfontbinding = value;
				UpdateBinding();
			}
			get { return readonlyfontbinding; }
		}
		private BindingBase itemssourcebinding;
		public BindingBase ItemsSourceBinding
		{
			set
			{
				itemssourcebinding = value;
				UpdateBinding();
			}
			get { return itemssourcebinding; }
		}
		private BindingBase errorbinding;
		public BindingBase ErrorBinding
		{ 
			set
			{ 
				errorbinding = value;
				UpdateBinding();
			}
			get { return errorbinding; }
		}
		private BindingBase backgroundbinding;
		public BindingBase BackgroundBinding
		{ 
			set
			{ 
				backgroundbinding = value;
				UpdateBinding();
			}
			get { return backgroundbinding; } 
		}
		private BindingBase mininumbinding;
		public BindingBase MininumBinding
		{
			set
			{ 
				mininumbinding = value;
				UpdateBinding();
			}
			get { return mininumbinding; }
		}
		private BindingBase maxinumbinding;
		public BindingBase MaxinumBinding
		{ 
			set
			{ 
				maxinumbinding = value;
				UpdateBinding();
			}
			get { return maxinumbinding; }
		}
		private BindingBase nbasebinding;
		public BindingBase NBaseBinding
		{
			set
			{ 
				nbasebinding = value;
				UpdateBinding();
			}
			get { return nbasebinding; }
		}
		private BindingBase ndotbinding;
		public BindingBase NDotBinding
		{
			set
			{ 
				ndotbinding = value;
				UpdateBinding();
			}
			get { return ndotbinding; }
		}
		private BindingBase valueunitbinding;
		public BindingBase ValueUnitBinding
		{
			set
			{ 
				valueunitbinding = value;
				UpdateBinding();
			}
			get { return valueunitbinding; }
		}

		/// <summary>
		/// Null by default; like the other dependency properties, a change reaches a virtual hook
		/// that is empty in this class.
		/// </summary>
		public static readonly DependencyProperty ObjectComparerProperty = DependencyProperty.Register("ObjectComparer", typeof(IComparer), typeof(MDataGridColumn), new PropertyMetadata(null, OnPropertyChanged_ObjectComparer));
		public IComparer ObjectComparer
		{
			set { SetValue(ObjectComparerProperty, value); }
			get { return (IComparer)GetValue(ObjectComparerProperty); }
		}
		private static void OnPropertyChanged_ObjectComparer(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridColumn) { ((MDataGridColumn)d).OnObjectComparerChanged(e); }
		}
		protected virtual void OnObjectComparerChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Changes the Mode of the assigned Binding objects in place, so the caller's own instances
		/// are modified. Only the Binding type is handled: a MultiBinding, a PriorityBinding or
		/// null fails the type test and keeps its own mode.
		/// </summary>
		protected void UpdateBinding()
		{
			if (Binding is Binding)
			{
				Binding b = (Binding)Binding;
				// LadValBox takes precedence over the editable bits, so a column carrying both
				// flags still gets OneWay. Otherwise any bit shared with EditableMask gives
				// TwoWay, and an E with no editable bit gives OneWay.
				if ((E & Enum_MDataGridColumn.LadValBox) != 0) { b.Mode = BindingMode.OneWay; }
				else { b.Mode = ((E & Enum_MDataGridColumn.EditableMask) != 0 ? BindingMode.TwoWay : BindingMode.OneWay); }
			}
			// Every auxiliary binding is forced to OneWay whatever E holds, so these values flow
			// only from the item to the cell and are never written back.
			if (IsReadonlyBinding is Binding) { ((Binding)IsReadonlyBinding).Mode = BindingMode.OneWay; }
			if (IsEnabledBinding is Binding) { ((Binding)IsEnabledBinding).Mode = BindingMode.OneWay; }
			if (ReadonlyTextBinding is Binding) { ((Binding)ReadonlyTextBinding).Mode = BindingMode.OneWay; }
			if (ItemsSourceBinding is Binding) { ((Binding)ItemsSourceBinding).Mode = BindingMode.OneWay; }
			if (ErrorBinding is Binding) { ((Binding)ErrorBinding).Mode = BindingMode.OneWay; }
			if (BackgroundBinding is Binding) { ((Binding)BackgroundBinding).Mode = BindingMode.OneWay; }
			if (MininumBinding is Binding) { ((Binding)MininumBinding).Mode = BindingMode.OneWay; }
			if (MaxinumBinding is Binding) { ((Binding)MaxinumBinding).Mode = BindingMode.OneWay; }
			if (NBaseBinding is Binding) { ((Binding)NBaseBinding).Mode = BindingMode.OneWay; }
			if (NDotBinding is Binding) { ((Binding)NDotBinding).Mode = BindingMode.OneWay; }
			if (ValueUnitBinding is Binding) { ((Binding)ValueUnitBinding).Mode = BindingMode.OneWay; }
		}

		/// <summary>
		/// Column-level events using the grid's control-group handler type; within this class they
		/// are raised only through the internal Iv methods below.
		/// </summary>
		public event MDataGridControlGroupEventHandler<DependencyPropertyChangedEventArgs> IsVisibleChanged;
		public event MDataGridControlGroupEventHandler<DependencyPropertyChangedEventArgs> IsSelectedChanged;
		public event MDataGridControlGroupEventHandler<DependencyPropertyChangedEventArgs> DataChanged;
		public event MDataGridControlGroupEventHandler<DependencyPropertyChangedEventArgs> ValueChanged;
		public event MDataGridControlGroupEventHandler<System.Windows.Input.MouseButtonEventArgs> MouseDown;
		public event MDataGridControlGroupEventHandler<RoutedEventArgs> Click;
		/// <summary>
		/// Each Iv method checks for subscribers before invoking, so raising an event with no
		/// handlers does nothing; the column is passed as sender and the caller's args are
		/// forwarded unchanged.
		/// </summary>
		internal void IvIsVisibleChanged(MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e) { if (IsVisibleChanged != null) { IsVisibleChanged(this, e); } }
		internal void IvIsSelectedChanged(MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e) { if (IsSelectedChanged != null) { IsSelectedChanged(this, e); } }
		internal void IvDataChanged(MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e) { if (DataChanged != null) { DataChanged(this, e); } }
		internal void IvValueChanged(MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e) { if (ValueChanged != null) { ValueChanged(this, e); } }
		internal void IvMouseDown(MDataGridControlGroupEventArgs<System.Windows.Input.MouseButtonEventArgs> e) { if (MouseDown != null) { MouseDown(this, e); } }
		internal void IvClick(MDataGridControlGroupEventArgs<RoutedEventArgs> e) { if (Click != null) { Click(this, e); } }
	}
}
