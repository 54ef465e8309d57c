/*
 * Hosts a DataGrid built in the constructor, whose name and value columns come from resources
 * looked up by key. Source and ItemsSource are stored as dependency properties; their change
 * handlers do nothing in this class, so subclasses can override them to react.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.PropGrids;

namespace Draverio.Common.UI
{
	public class MPropGrid : UserControl
	{
		private DataGrid datagrid;

		private DataGridTextColumn namecolumn;
		private DataGridTemplateColumn valuecolumn;
		
		public MPropGrid() : base()
		{
			Initialize();
		}

		#region Source

		public static readonly DependencyProperty SourceProperty
			= DependencyProperty.Register(
				nameof(Source),
				typeof(object),
				typeof(MPropGrid),
				new PropertyMetadata(null, OnPropertyChanged_Source));
		public object Source
		{
			get { return GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}
		private static void OnPropertyChanged_Source(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MPropGrid) ((MPropGrid)d).OnSourceChanged(e);
		}
		protected virtual void OnSourceChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region ItemsSource

		/// <summary>
		/// The handler below does nothing here; this class does not pass the collection on to the
		/// DataGrid.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty
			= DependencyProperty.Register(
				nameof(ItemsSource),
				typeof(ObservableCollection<MPropGridItem>),
				typeof(MPropGrid),
				new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
		public ObservableCollection<MPropGridItem> ItemsSource
		{
			get { return (ObservableCollection<MPropGridItem>)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
		private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MPropGrid) ((MPropGrid)d).OnItemsSourceChanged(e);
		}
		protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// FindResource throws when a key cannot be found at all, so the null checks only catch a
		/// resource of the wrong type, which the as cast turns into null. Such a column is left out
		/// of the grid.
		/// </summary>
		protected void Initialize()
		{
			datagrid = new DataGrid();
			namecolumn = this.FindResource("MPropGrid_NameColumn") as DataGridTextColumn;
			valuecolumn = this.FindResource("MPropGrid_ValueColumn") as DataGridTemplateColumn;
			if (namecolumn != null) datagrid.Columns.Add(namecolumn);
			if (valuecolumn != null) datagrid.Columns.Add(valuecolumn);
			// The DataGrid becomes the whole content of this control.
			Content = datagrid;
		}
		
	}
}
