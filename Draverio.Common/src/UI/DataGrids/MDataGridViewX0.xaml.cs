/*
 * A column view for an MDataGrid that paints itself from the enclosing grid's brush list or from
 * static fallbacks, draws a sort arrow and turns left-button clicks into resize starts or sort
 * changes. It finds its MDataGrid ancestor on Loaded and subscribes to ItemsChanged to redraw the
 * arrow, then releases both on Unloaded. UpdateBase recomputes visibility, colours, border and
 * alignment whenever ID, TextAlignment, DataContext, hover or size changes. Mouse movement sets
 * ResizeMode near the left and right edges, which selects the cursor. A press inside the cell
 * followed by a release cycles the grid's SortTask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace Draverio.Common.UI.DataGrids
{
	/// <summary>
	/// MDataGridViewX0.xaml の相互作用ロジック
	/// </summary>
	public partial class MDataGridViewX0 : UserControl, IMDataGridNotifyX
	{
		//===========================================================================================================//

		public static Brush Background_Default;

		public static Brush Background_MouseDown;

		public static Brush Foreground_Default;

		public static Brush Foreground_MouseDown;

		public static Brush BorderBrush_Default;

		public static Brush BorderBrush_MouseDown;

		/// <summary>
		/// The cell with ID 0 draws all four sides; later cells use BorderThickness_Default without
		/// the left edge, so neighbouring cells share one line between them.
		/// </summary>
		public static Thickness BorderThickness_First;

		public static Thickness BorderThickness_Default;

		public static Brush Fill_Arrow;

		/// <summary>
		/// Builds the shared fallback brushes used when no grid is found or its brush list returns
		/// null. The default background is a vertical gradient from near-white at the top to light
		/// grey at the bottom.
		/// </summary>
		static MDataGridViewX0()
		{
			Background_Default = new LinearGradientBrush(
				new GradientStopCollection()
				{
					new GradientStop( Color.FromArgb( 255 , 252 , 252 , 252 ) , 0 ),
					new GradientStop( Color.FromArgb( 255 , 208 , 208 , 208 ) , 1 ),
				},
				new Point( 0 , 0 ),
				new Point( 0 , 1 ) );
			Background_MouseDown = new SolidColorBrush( Color.FromArgb( 255 , 252 , 252 , 252 ) );

			Foreground_Default = Brushes.Black;
			Foreground_MouseDown = Brushes.Black;

			BorderBrush_Default = new SolidColorBrush( Color.FromArgb( 255 , 128 , 128 , 128 ) );
			BorderBrush_MouseDown = new SolidColorBrush( Color.FromArgb( 255 , 0 , 0 , 0 ) );

			BorderThickness_First = new Thickness( 1 );
			BorderThickness_Default = new Thickness( 0 , 1 , 1 , 1 );

			Fill_Arrow = new SolidColorBrush( Color.FromArgb( 255 , 128 , 128 , 128 ) );
		}

		//===========================================================================================================//

		public static readonly DependencyProperty IDProperty =
			DependencyProperty.Register
				(
					"ID" ,
					typeof( int ) ,
					typeof( MDataGridViewX0 ) ,
					new PropertyMetadata
					(
						0 ,
						OnPropertyChanged_ID
					)
				);
		/// <summary>
		/// Column index of this cell. The constructor binds it one-way to the DataContext's ID, and
		/// it is also written through IMDataGridNotifyX.X. Any change reruns UpdateBase because the
		/// border thickness depends on it.
		/// </summary>
		public int ID
		{
			get { return (int)GetValue( IDProperty ); }
			set { SetValue( IDProperty , value ); }
		}
		private static void OnPropertyChanged_ID( DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is MDataGridViewX0 ) ( (MDataGridViewX0)d ).OnIDChanged( e );
		}
		protected virtual void OnIDChanged( DependencyPropertyChangedEventArgs e )
		{
			UpdateBase();
		}


		public static readonly DependencyProperty ResizeModeProperty =
			DependencyProperty.Register
				(
					"ResizeMode" ,
					typeof( Enum_MDataGridResizeMode ) ,
					typeof( MDataGridViewX0 ) ,
					new PropertyMetadata
					(
						Enum_MDataGridResizeMode.None ,
						OnPropertyChanged_ResizeMode
					)
				);
		public Enum_MDataGridResizeMode ResizeMode
		{
			get { return (Enum_MDataGridResizeMode)GetValue( ResizeModeProperty ); }
			// Only this class's mouse handlers set it, and its change callback selects the cursor.
			private set { SetValue( ResizeModeProperty , value ); }
		}
		private static void OnPropertyChanged_ResizeMode( DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is MDataGridViewX0 ) ( (MDataGridViewX0)d ).OnResizeModeChanged( e );
		}
		protected virtual void OnResizeModeChanged( DependencyPropertyChangedEventArgs e )
		{
			// Left or Right gives a horizontal resize cursor, Up or Down a vertical one, and any
			// other value clears the local cursor.
			switch ( ResizeMode )
			{
			case Enum_MDataGridResizeMode.Left:
			case Enum_MDataGridResizeMode.Right:
				Cursor = Cursors.SizeWE;
				return;
			case Enum_MDataGridResizeMode.Up:
			case Enum_MDataGridResizeMode.Down:
				Cursor = Cursors.SizeNS;
				return;
			}

			Cursor = null;
		}


		public static readonly DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register
				(
					"TextAlignment" ,
					typeof( TextAlignment ) ,
					typeof( MDataGridViewX0 ) ,
					new PropertyMetadata
					(
						TextAlignment.Left ,
						OnPropertyChanged_TextAlignment
					)
				);
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue( TextAlignmentProperty ); }
			set { SetValue( TextAlignmentProperty , value ); }
		}
		private static void OnPropertyChanged_TextAlignment( DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is MDataGridViewX0 ) ( (MDataGridViewX0)d ).OnTextAlignmentChanged( e );
		}
		protected virtual void OnTextAlignmentChanged( DependencyPropertyChangedEventArgs e )
		{
			UpdateBase();
		}

		//===========================================================================================================//

		int IMDataGridNotifyX.X
		{
			get { return ID; }
			set { ID = value; }
		}

		/// <summary>
		/// Enclosing grid, found on Loaded and cleared on Unloaded. While it is null, colours fall
		/// back to the static brushes, the arrow is not drawn and clicks are ignored.
		/// </summary>
		MDataGrid root = null;

		/// <summary>
		/// Arrow shape taken from the template's PART_Arrow. It stays null if the template has
		/// none, and UpdateArrow then does nothing.
		/// </summary>
		Path arrow = null;

		//===========================================================================================================//

		public MDataGridViewX0()
		{
			InitializeComponent();
			// This runs before root is known, so the first paint uses the static fallback brushes
			// and the cell stays collapsed until a DataContext arrives.
			UpdateBase();

			Padding = new Thickness( 2 , 1 , 1 , 1 );

			Binding id = new Binding( "ID" ) { Mode = BindingMode.OneWay };
			BindingOperations.SetBinding( this , IDProperty , id );

			Loaded += OnLoaded;
			Unloaded += OnUnloaded;

			WPFExtends.HighestOptimize( this , true );
		}


		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			DependencyObject child = null;
			// Only a Path part is accepted; any other element type leaves arrow unset.
			if ( ( child = GetTemplateChild( "PART_Arrow" ) ) is Path )
			{
				arrow = (Path)child;
				arrow.Fill = Fill_Arrow;
			}
		}

		internal void UpdateBase()
		{
			// The cell counts as pressed only while the pointer is over it and the left button is
			// down, so a press that drifts off the cell repaints it as normal.
			bool bIsMouseDown = IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed;

			// A cell without a DataContext is collapsed entirely.
			Visibility = ( DataContext != null ) ? Visibility.Visible : Visibility.Collapsed;
			// Brush list indices 15 and 17 supply the normal and pressed background, and 18 and 19
			// the foreground. A missing grid or a null entry falls back to the static brushes.
			Background = ( !bIsMouseDown ) ? ( root?.GetBrushListItem( 15 ) ?? Background_Default ) : ( root?.GetBrushListItem( 17 ) ?? Background_MouseDown );
			Foreground = ( !bIsMouseDown ) ? ( root?.GetBrushListItem( 18 ) ?? Foreground_Default ) : ( root?.GetBrushListItem( 19 ) ?? Foreground_MouseDown );

			// Unlike the other colours, the pressed border takes BorderBrush_MouseDown directly
			// instead of an entry from the grid's list.
			BorderBrush = ( !bIsMouseDown ) ? ( root?.GetBrushListItem( 16 ) ?? BorderBrush_Default ) : BorderBrush_MouseDown;
			// For example, ID 0 gets a full 1-pixel border, while ID 3 gets only top, right and
			// bottom.
			BorderThickness = ( ID > 0 ) ? BorderThickness_Default : BorderThickness_First;

			// Maps text alignment onto content alignment; Justify becomes Stretch because
			// HorizontalAlignment has no justify value.
			switch ( TextAlignment )
			{
			case TextAlignment.Left:
				HorizontalContentAlignment = HorizontalAlignment.Left;
				break;
			case TextAlignment.Right:
				HorizontalContentAlignment = HorizontalAlignment.Right;
				break;
			case TextAlignment.Center:
				HorizontalContentAlignment = HorizontalAlignment.Center;
				break;
			case TextAlignment.Justify:
				HorizontalContentAlignment = HorizontalAlignment.Stretch;
				break;
			}
		}
		protected void UpdateArrow()
		{
			if ( root == null ) return;
			if ( arrow == null ) return;

			// When HasLeftRow returns true, grid column ids are one higher than ID, so ID 2
			// matches column 3. OnMouseLeftButtonUp uses the same offset.
			int columnId = ID + ( ( root.HasLeftRow() ) ? 1 : 0 );

			// An empty geometry is assigned when this column is not the sorted one, which leaves
			// the arrow blank.
			StreamGeometry geometry = new StreamGeometry();
			if ( root?.SortTask?.ColumnId == columnId )
			{
				Enum_MDataGridSortTask h = root.SortTask.E;
				switch ( h )
				{
				// Increase draws an upward-pointing triangle 8 wide and 4 high; Decrease draws the
				// same triangle pointing down.
				case Enum_MDataGridSortTask.Increase:
					using ( StreamGeometryContext context = geometry.Open() )
					{
						context.BeginFigure( new Point( 0.0 , 4.0 ) , true , true );
						context.LineTo( new Point( 4.0 , 0.0 ) , true , true );
						context.LineTo( new Point( 8.0 , 4.0 ) , true , true );
					}
					break;
				case Enum_MDataGridSortTask.Decrease:
					using ( StreamGeometryContext context = geometry.Open() )
					{
						context.BeginFigure( new Point( 0.0 , 0.0 ) , true , true );
						context.LineTo( new Point( 4.0 , 4.0 ) , true , true );
						context.LineTo( new Point( 8.0 , 0.0 ) , true , true );
					}
					break;
				}
			}
			arrow.Data = geometry;
		}
		private void OnLoaded( object sender , RoutedEventArgs e )
		{
			// The grid is looked up again on every load because OnUnloaded clears the reference
			// and removes the matching ItemsChanged handler.
			root = WPFExtends.FindAncestor<MDataGrid>( this );

			if (root != null)
			{
				root.ItemsChanged += OnRootItemsChanged;
				// Repaints now that the grid's brush list and sort state are reachable.
				UpdateBase();
				UpdateArrow();
			}
		}
		private void OnUnloaded( object sender , RoutedEventArgs e )
		{
			if ( root != null )
			{
				root.ItemsChanged -= OnRootItemsChanged;
			}
			root = null;
		}
		/// <summary>
		/// This redraws only the arrow; colours are not refreshed on this event.
		/// </summary>
		private void OnRootItemsChanged( object sender , RoutedEventArgs e )
		{
			UpdateArrow();
		}
		
		/// <summary>
		/// Tests the pointer against a 4-pixel band at each side. For a cell 100 wide, X 3 gives
		/// Left, X 97 gives Right, and X 50 or any point outside the cell gives None.
		/// </summary>
		public void IvMouse( MouseEventArgs e )
		{
			double w = ActualWidth;
			double h = ActualHeight;

			Point p = e.GetPosition( this );

			if ( p.Y < 0 || p.Y > h || p.X < 0 || p.X > w )
			{
				ResizeMode = Enum_MDataGridResizeMode.None;
				return;
			}

			if ( p.X <= 4 )
			{
				ResizeMode = Enum_MDataGridResizeMode.Left;
				return;
			}

			if ( p.X >= w - 4 )
			{
				ResizeMode = Enum_MDataGridResizeMode.Right;
				return;
			}

			ResizeMode = Enum_MDataGridResizeMode.None;
		}

		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			base.OnPropertyChanged( e );

			// Refreshes when the bound column changes, which affects visibility, or when hover
			// changes, which affects the pressed look.
			if ( e.Property == DataContextProperty ) UpdateBase();
			if ( e.Property == IsMouseOverProperty ) UpdateBase();
		}

		protected override void OnRenderSizeChanged( SizeChangedInfo sizeInfo )
		{
			base.OnRenderSizeChanged( sizeInfo );

			UpdateBase();
		}

		protected override void OnMouseEnter( MouseEventArgs e )
		{
			base.OnMouseEnter( e );

			IvMouse( e );
		}
		protected override void OnMouseLeave( MouseEventArgs e )
		{
			base.OnMouseLeave( e );

			// Leaving the cell clears the resize cursor even if the last move was inside an edge
			// band.
			ResizeMode = Enum_MDataGridResizeMode.None;
		}
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			IvMouse( e );
		}

		/// <summary>
		/// Set when a press starts inside the cell but outside the edge bands; the next left-button
		/// release over this cell consumes it to decide whether to sort.
		/// </summary>
		bool ismousedownorigin = false;
		protected override void OnMouseLeftButtonDown( MouseButtonEventArgs e )
		{
			base.OnMouseLeftButtonDown( e );

			// Without a grid, a press does nothing, not even a repaint.
			if ( root == null ) return;

			root.HasLeftRow();
			if (DataContext is MDataGridColumn)
			{
				MDataGridColumn column = (MDataGridColumn)DataContext;

				// A press in an edge band hands the column and side to the grid to start resizing;
				// otherwise the press is remembered as a possible sort click.
				if ( ResizeMode != Enum_MDataGridResizeMode.None ) root.ColumnResizeEnter( column , ResizeMode );
				else ismousedownorigin = true;
			}

			UpdateBase();
		}
		protected override void OnMouseLeftButtonUp( MouseButtonEventArgs e )
		{
			base.OnMouseLeftButtonUp( e );
			
			if ( root == null ) return;

			// Repaints before the sort check so the pressed look is cleared even when no sort
			// happens.
			UpdateBase();

			if ( !ismousedownorigin ) return;
			ismousedownorigin = false;

			int columnId = ID + ( root.HasLeftRow() ? 1 : 0 );
			
			// Ignores shifted ids outside the grid's column list and columns whose CanSort is
			// false.
			if (columnId < 0) return;
			if (columnId >= root.Columns.Count) return;
			if ( !root.Columns[columnId].CanSort ) return;

			// Cycles the sort: a different column starts at Increase, Increase becomes Decrease,
			// and Decrease clears SortTask. For example, three clicks on column 2 give Increase,
			// then Decrease, then no sort.
			if ( root.SortTask == null || root.SortTask.ColumnId != columnId )
				root.SortTask = new MDataGridSortTask( Enum_MDataGridSortTask.Increase , columnId );
			else if ( root.SortTask?.ColumnId == columnId && root.SortTask.E == Enum_MDataGridSortTask.Increase )
				root.SortTask = new MDataGridSortTask( Enum_MDataGridSortTask.Decrease , columnId );
			else if ( root.SortTask?.ColumnId == columnId && root.SortTask.E == Enum_MDataGridSortTask.Decrease )
				root.SortTask = null;
		}
	}
}
