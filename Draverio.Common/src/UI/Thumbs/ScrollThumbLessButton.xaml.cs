/*
 * Builds the repeat button at the "less" end of a custom scroll bar. It draws its own arrow and
 * registers itself as the `LessButton` of a scroll-listener ancestor. Orientation picks both the
 * arrow geometry and the WPF scroll command (line left or line up). When orientation changes,
 * `UpdateOrientation` rebuilds those and the registration moves from the old orientation's
 * listener to the new one. Loaded finds the listener ancestors and registers the button; Unloaded
 * withdraws it and drops the cached references. The registration logic mirrors `ScrollThumb`,
 * using the `LessButton` slot instead of `Thumb`.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.Thumbs
{
	/// <summary>
	/// ScrollThumbLessButton.xaml の相互作用ロジック
	/// </summary>
	public partial class ScrollThumbLessButton : RepeatButton
	{
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register( "Orientation", typeof( Orientation ), typeof( ScrollThumbLessButton ), new PropertyMetadata( Orientation.Horizontal, OnPropertyChanged_Orientation ) );
		/// <summary>
		/// Left null by default; the constructor fills it through `UpdateOrientation`.
		/// </summary>
		public static readonly DependencyProperty ArrowShapeProperty = DependencyProperty.Register( "ArrowShape", typeof( Geometry ), typeof( ScrollThumbLessButton ), new PropertyMetadata( null, OnPropertyChanged_ArrowShape ) );
		public static readonly DependencyProperty IsMouseOverOutOfCapturedProperty = DependencyProperty.Register( "IsMouseOverOutOfCaptured", typeof( bool ), typeof( ScrollThumbLessButton ), new PropertyMetadata( false, OnPropertyChanged_IsMouseOverOutOfCaptured ) );
		public static readonly DependencyProperty IsPressedOutOfCapturedProperty = DependencyProperty.Register( "IsPressedOutOfCaptured", typeof( bool ), typeof( ScrollThumbLessButton ), new PropertyMetadata( false, OnPropertyChanged_IsPressedOutOfCaptured ) );
		public ScrollThumbLessButton()
		{
			this.InitializeComponent();
			// A property keeps its default Horizontal value without raising a change callback, so
			// the arrow and command for that default must be built here explicitly.
			UpdateOrientation();
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
		public Orientation Orientation
		{
			get { return (Orientation) GetValue( OrientationProperty ); }
			set { SetValue( OrientationProperty, value ); }
		}
		private static void OnPropertyChanged_Orientation( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumbLessButton ) { ((ScrollThumbLessButton) d).OnOrientationChanged( e ); } }
		/// <summary>
		/// Subclasses that override this method must call the base version. Otherwise the arrow is
		/// not rebuilt and the listener registration is not moved.
		/// </summary>
		protected virtual void OnOrientationChanged( DependencyPropertyChangedEventArgs e )
		{
			UpdateOrientation();
			ListenerLeave( (Orientation) e.OldValue );
			ListenerEnter( (Orientation) e.NewValue );
		}
		public Geometry ArrowShape
		{
			get { return (Geometry) GetValue( ArrowShapeProperty ); }
			set { SetValue( ArrowShapeProperty, value ); }
		}
		private static void OnPropertyChanged_ArrowShape( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumbLessButton ) { ((ScrollThumbLessButton) d).OnArrowShapeChanged( e ); } }
		protected virtual void OnArrowShapeChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public bool IsMouseOverOutOfCaptured
		{
			get { return (bool) GetValue( IsMouseOverOutOfCapturedProperty ); }
			set { SetValue( IsMouseOverOutOfCapturedProperty, value ); }
		}
		private static void OnPropertyChanged_IsMouseOverOutOfCaptured( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumbLessButton ) { ((ScrollThumbLessButton) d).OnIsMouseOverOutOfCapturedChanged( e ); } }
		private void OnIsMouseOverOutOfCapturedChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public bool IsPressedOutOfCaptured
		{
			get { return (bool) GetValue( IsPressedOutOfCapturedProperty ); }
			set { SetValue( IsPressedOutOfCapturedProperty, value ); }
		}
		private static void OnPropertyChanged_IsPressedOutOfCaptured( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumbLessButton ) { ((ScrollThumbLessButton) d).OnIsPressedOutOfCapturedChanged( e ); } }
		private void OnIsPressedOutOfCapturedChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		/// <summary>
		/// Builds a filled, closed triangle 4 units deep and 8 units long. Horizontal gives the
		/// points (4,0), (0,4), (4,8), an arrow pointing left. Vertical gives (0,4), (4,0), (8,4),
		/// an arrow pointing up. `Command` is set as a local value each time, so a command assigned
		/// from outside is replaced whenever orientation changes.
		/// </summary>
		protected void UpdateOrientation()
		{
			double length = 8.0;
			double height = 4.0;
			StreamGeometry geometry = new StreamGeometry();
			if( Orientation == Orientation.Horizontal )
			{
				using( var contxt = geometry.Open() )
				{
					contxt.BeginFigure( new Point( height, 0 ), true, true );
					contxt.LineTo( new Point( 0, length / 2 ), true, true );
					contxt.LineTo( new Point( height, length ), true, true );
				}
				Command = ScrollBar.LineLeftCommand;
				ArrowShape = geometry;
			}
			else
			{
				using( var contxt = geometry.Open() )
				{
					contxt.BeginFigure( new Point( 0, height ), true, true );
					contxt.LineTo( new Point( length / 2, 0 ), true, true );
					contxt.LineTo( new Point( length, height ), true, true );
				}
				Command = ScrollBar.LineUpCommand;
				ArrowShape = geometry;
			}
		}
		private IScrollListener lis;
		private IVerticalScrollListener lisv;
		private IHorizontalScrollListener lish;
		/// <summary>
		/// Same precedence as the thumb: the listener for this orientation first, the generic
		/// `IScrollListener` only as fallback.
		/// </summary>
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null ) { lish.LessButton = this; }
				else if( lis != null ) { lis.LessButton = this; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null ) { lisv.LessButton = this; }
				else if( lis != null ) { lis.LessButton = this; }
			}
		}
		/// <summary>
		/// A slot is cleared only while it still refers to this button, so another button that has
		/// since registered stays in place.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.LessButton == this ) { lish.LessButton = null; }
				if( lis != null && lis.LessButton == this ) { lis.LessButton = null; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.LessButton == this ) { lisv.LessButton = null; }
				if( lis != null && lis.LessButton == this ) { lis.LessButton = null; }
			}
		}
		private void OnLoaded( object sender, RoutedEventArgs e )
		{
			lis = (IScrollListener) this.FindAncestor( typeof( IScrollListener ) );
			lisv = (IVerticalScrollListener) this.FindAncestor( typeof( IVerticalScrollListener ) );
			lish = (IHorizontalScrollListener) this.FindAncestor( typeof( IHorizontalScrollListener ) );
			ListenerEnter( Orientation );
		}
		private void OnUnloaded( object sender, RoutedEventArgs e )
		{
			// Leave must run while the cached references are still set.
			ListenerLeave( Orientation );
			lis = null;
			lisv = null;
			lish = null;
		}
	}
}
