/*
 * Builds the draggable thumb of a custom scroll bar and registers it with a scroll-listener
 * ancestor. Dependency properties hold its orientation, inner grip size, grip brush and two
 * captured-state flags. On Loaded the control finds up to three listener ancestors and stores
 * itself in the `Thumb` slot of the one that fits its orientation. On an orientation change it
 * resizes the grip and moves its registration from the old orientation's listener to the new one.
 * On Unloaded it takes the registration back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.Thumbs
{
	/// <summary>
	/// ScrollThumb.xaml の相互作用ロジック
	/// </summary>
	public partial class ScrollThumb : System.Windows.Controls.Primitives.Thumb
	{
		public static readonly DependencyProperty OrientationProperty;
		public static readonly DependencyProperty InnerWidthProperty;
		public static readonly DependencyProperty InnerHeightProperty;
		public static readonly DependencyProperty InnerStrokeProperty;
		public static readonly DependencyProperty IsMouseOverOutOfCapturedProperty;
		public static readonly DependencyProperty IsDraggingOutOfCapturedProperty;
		/// <summary>
		/// Shared default for `InnerStroke`: half-transparent mid grey. Every thumb that keeps the
		/// default uses this one instance.
		/// </summary>
		public static Brush InnerStroke_Default;
		static ScrollThumb()
		{
			// The brush is created before the registrations below because `InnerStrokeProperty`
			// uses it as its default value.
			InnerStroke_Default = new SolidColorBrush( Color.FromArgb( 128, 128, 128, 128 ) );
			OrientationProperty = DependencyProperty.Register( "Orientation", typeof( Orientation ), typeof( ScrollThumb ), new PropertyMetadata( Orientation.Horizontal, OnPropertyChanged_Orientation ) );
			InnerWidthProperty = DependencyProperty.Register( "InnerWidth", typeof( double ), typeof( ScrollThumb ), new PropertyMetadata( 4.0, OnPropertyChanged_InnerWidth ) );
			InnerHeightProperty = DependencyProperty.Register( "InnerHeight", typeof( double ), typeof( ScrollThumb ), new PropertyMetadata( 10.0, OnPropertyChanged_InnerHeight ) );
			InnerStrokeProperty = DependencyProperty.Register( "InnerStroke", typeof( Brush ), typeof( ScrollThumb ), new PropertyMetadata( InnerStroke_Default, OnPropertyChanged_InnerStroke ) );
			IsMouseOverOutOfCapturedProperty = DependencyProperty.Register( "IsMouseOverOutOfCaptured", typeof( bool ), typeof( ScrollThumb ), new PropertyMetadata( false, OnPropertyChanged_IsMouseOverOutOfCaptured ) );
			IsDraggingOutOfCapturedProperty = DependencyProperty.Register( "IsDraggingOutOfCaptured", typeof( bool ), typeof( ScrollThumb ), new PropertyMetadata( false, OnPropertyChanged_IsDraggingOutOfCaptured ) );
			// Freezing makes the shared default read-only, so no instance can change it and
			// thereby alter the grip of every other thumb.
			InnerStroke_Default.Freeze();
		}
		public ScrollThumb()
		{
			this.InitializeComponent();
			// The thumb takes neither keyboard focus nor a tab stop.
			this.IsTabStop = false;
			this.Focusable = false;
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
		public Orientation Orientation
		{
			get { return (Orientation) GetValue( OrientationProperty ); }
			set { SetValue( OrientationProperty, value ); }
		}
		private static void OnPropertyChanged_Orientation( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb)d).OnOrientationChanged( e ); } }
		private void OnOrientationChanged( DependencyPropertyChangedEventArgs e )
		{
			// The grip is a 4×10 bar when horizontal and 10×4 when vertical. Any `InnerWidth` or
			// `InnerHeight` a caller has set is overwritten whenever `Orientation` changes. Values
			// set after `Orientation` survive. The default Horizontal state never runs this code,
			// because the metadata defaults 4.0 and 10.0 already match it.
			if( Orientation == Orientation.Horizontal )
			{
				InnerWidth = 4;
				InnerHeight = 10;
			}
			else
			{
				InnerWidth = 10;
				InnerHeight = 4;
			}
			// Leave runs for the old orientation before Enter runs for the new one. This way a
			// thumb that is the only one under a generic `IScrollListener` is first cleared from
			// that slot and then set into it again.
			ListenerLeave( (Orientation) e.OldValue );
			ListenerEnter( (Orientation) e.NewValue );
		}
		public double InnerWidth
		{
			get { return (double) GetValue( InnerWidthProperty ); }
			set { SetValue( InnerWidthProperty, value ); }
		}
		private static void OnPropertyChanged_InnerWidth( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb) d).OnInnerWidthChanged( e ); } }
		private void OnInnerWidthChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public double InnerHeight
		{
			get { return (double) GetValue( InnerHeightProperty ); }
			set { SetValue( InnerHeightProperty, value ); }
		}
		private static void OnPropertyChanged_InnerHeight( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb) d).OnInnerHeightChanged( e ); } }
		private void OnInnerHeightChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public Brush InnerStroke
		{
			get { return (Brush) GetValue( InnerStrokeProperty ); }
			set { SetValue( InnerStrokeProperty, value ); }
		}
		private static void OnPropertyChanged_InnerStroke( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb) d).OnInnerStrokeChanged( e ); } }
		private void OnInnerStrokeChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public bool IsMouseOverOutOfCaptured
		{
			get { return (bool) GetValue( IsMouseOverOutOfCapturedProperty ); }
			set { SetValue( IsMouseOverOutOfCapturedProperty, value ); }
		}
		private static void OnPropertyChanged_IsMouseOverOutOfCaptured( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb) d).OnIsMouseOverOutOfCapturedChanged( e ); } }
		private void OnIsMouseOverOutOfCapturedChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		public bool IsDraggingOutOfCaptured
		{
			get { return (bool) GetValue( IsDraggingOutOfCapturedProperty ); }
			set { SetValue( IsDraggingOutOfCapturedProperty, value ); }
		}
		private static void OnPropertyChanged_IsDraggingOutOfCaptured( DependencyObject d, DependencyPropertyChangedEventArgs e ) { if( d is ScrollThumb ) { ((ScrollThumb) d).OnIsDraggingOutOfCapturedChanged( e ); } }
		private void OnIsDraggingOutOfCapturedChanged( DependencyPropertyChangedEventArgs e )
		{
		}
		/// <summary>
		/// Listener ancestors are cached on Loaded and cleared on Unloaded. All three may be null,
		/// and every use checks for that.
		/// </summary>
		private IScrollListener lis;
		private IVerticalScrollListener lisv;
		private IHorizontalScrollListener lish;
		/// <summary>
		/// The listener for this orientation wins, and the generic `IScrollListener` is only the
		/// fallback. For example, a horizontal thumb under an ancestor that implements only
		/// `IScrollListener` sets `lis.Thumb`, because `lish` is null.
		/// </summary>
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null ) { lish.Thumb = this; }
				else if( lis != null ) { lis.Thumb = this; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null ) { lisv.Thumb = this; }
				else if( lis != null ) { lis.Thumb = this; }
			}
		}
		/// <summary>
		/// A slot is cleared only while it still holds this thumb, so leaving never removes another
		/// thumb that has since taken the slot. Both the orientation-specific slot and the generic
		/// slot are checked, because Enter may have used either one.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.Thumb == this ) { lish.Thumb = null; }
				if( lis != null && lis.Thumb == this ) { lis.Thumb = null; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.Thumb == this ) { lisv.Thumb = null; }
				if( lis != null && lis.Thumb == this ) { lis.Thumb = null; }
			}
		}
		private void OnLoaded( object sender, RoutedEventArgs e )
		{
			// The lookup runs again on every Loaded, so a thumb moved under a different listener
			// registers with the new one.
			lis = (IScrollListener) this.FindAncestor( typeof( IScrollListener ) );
			lisv = (IVerticalScrollListener) this.FindAncestor( typeof( IVerticalScrollListener ) );
			lish = (IHorizontalScrollListener) this.FindAncestor( typeof( IHorizontalScrollListener ) );
			ListenerEnter( Orientation );
		}
		private void OnUnloaded( object sender, RoutedEventArgs e )
		{
			// The registration must be withdrawn before the references are cleared, because
			// `ListenerLeave` needs them to find the slots.
			ListenerLeave( Orientation );
			lis = null;
			lisv = null;
			lish = null;
		}
	}
}
