/*
 * Provides the track of a custom scroll bar: the area between the arrow buttons that holds the
 * thumb and the two page buttons. The constructor binds the inner thumb's orientation to the
 * track's orientation, so a single setting controls both. Whenever `Track.Orientation` changes,
 * the track updates the direction and page commands and moves its `ThumbTrack` registration
 * between scroll-listener ancestors, in the same way as the thumb and buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI.Thumbs
{
	/// <summary>
	/// ScrollThumbTrack.xaml の相互作用ロジック
	/// </summary>
	public partial class ScrollThumbTrack : Track
	{
		public ScrollThumbTrack()
		{
			this.InitializeComponent();
			// One-way binding, so the `ScrollThumb` follows this track's orientation and
			// re-registers itself with its own listener.
			System.Windows.Data.Binding orientation = new System.Windows.Data.Binding( "Orientation" ) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay };
			System.Windows.Data.BindingOperations.SetBinding( UI_Thumb, ScrollThumb.OrientationProperty, orientation );
			// The default orientation raises no property change, so the direction and page
			// commands are set once here.
			Update();
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
		protected void Update()
		{
			// Vertical tracks are reversed so that values grow from top to bottom.
			IsDirectionReversed = Orientation == Orientation.Vertical;
			// The less side pages up or left and the more side pages down or right, matching the
			// orientation.
			RB_Less.Command = Orientation == Orientation.Vertical ? ScrollBar.PageUpCommand : ScrollBar.PageLeftCommand;
			RB_More.Command = Orientation == Orientation.Vertical ? ScrollBar.PageDownCommand : ScrollBar.PageRightCommand;
		}
		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			// The base call comes first so `Track` processes the change, then only orientation
			// changes are handled here.
			base.OnPropertyChanged( e );
			if( e.Property == Track.OrientationProperty )
			{
				Update();
				ListenerLeave( (Orientation) e.OldValue );
				ListenerEnter( (Orientation) e.NewValue );
			}
		}
		private IScrollListener lis;
		private IVerticalScrollListener lisv;
		private IHorizontalScrollListener lish;
		/// <summary>
		/// The listener for this orientation is preferred over the generic `IScrollListener`.
		/// </summary>
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null ) { lish.ThumbTrack = this; }
				else if( lis != null ) { lis.ThumbTrack = this; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null ) { lisv.ThumbTrack = this; }
				else if( lis != null ) { lis.ThumbTrack = this; }
			}
		}
		/// <summary>
		/// Only slots that still point at this track are cleared.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.ThumbTrack == this ) { lish.ThumbTrack = null; }
				if( lis != null && lis.ThumbTrack == this ) { lis.ThumbTrack = null; }
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.ThumbTrack == this ) { lisv.ThumbTrack = null; }
				if( lis != null && lis.ThumbTrack == this ) { lis.ThumbTrack = null; }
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
			ListenerLeave( Orientation );
			lis = null;
			lisv = null;
			lish = null;
		}
	}
}
