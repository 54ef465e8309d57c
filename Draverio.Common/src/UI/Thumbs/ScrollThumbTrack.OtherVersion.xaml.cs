/*
 * A Track whose parts follow its Orientation: the inner thumb's orientation is bound to the
 * track's, direction is reversed for vertical layouts, and the two page repeat buttons receive
 * page up/down or page left/right commands. Between Loaded and Unloaded it registers itself as
 * ThumbTrack with an ancestor listener, using the same prefer-specific, fall-back-to-general rule
 * as the thumb.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Draverio.Common.UI.Thumbs
{
	public partial class ScrollThumbTrack : Track
	{
		private IScrollListener lis = null;
		private IVerticalScrollListener lisv = null;
		private IHorizontalScrollListener lish = null;
		public ScrollThumbTrack()
		{
			InitializeComponent();
			// A one-way binding keeps UI_Thumb's orientation, and with it the thumb's mark size
			// and listener slot, in step with the track.
			Binding bind = new Binding("Orientation"){ Source = this, Mode = BindingMode.OneWay };
			BindingOperations.SetBinding( UI_Thumb, ScrollThumb.OrientationProperty, bind );
			// OnPropertyChanged does not fire for the default orientation, so direction and
			// commands are set once here.
			Update();
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
		protected void Update()
		{
			// Reversed direction for vertical places the low end of the range at the top.
			IsDirectionReversed = (Orientation == Orientation.Vertical);
			RB_Less.Command = 
				(Orientation == Orientation.Vertical) ? 
				ScrollBar.PageUpCommand : ScrollBar.PageLeftCommand;
			RB_More.Command = 
				(Orientation == Orientation.Vertical) ? 
				ScrollBar.PageDownCommand : ScrollBar.PageRightCommand;
		}
		/// <summary>
		/// Acts only on Track.OrientationProperty. The base call runs first so the new value is
		/// already in place when Update reads Orientation.
		/// </summary>
		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			base.OnPropertyChanged(e);
			if( e.Property == Track.OrientationProperty )
			{
				Update();
				ListenerLeave( (Orientation)e.OldValue );
				ListenerEnter( (Orientation)e.NewValue );
			}
		}
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null )
				{
					lish.ThumbTrack = this;
					return;
				}
				else if( lis != null )
				{
					lis.ThumbTrack = this;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null )
				{
					lisv.ThumbTrack = this;
					return;
				}
				else if( lis != null )
				{
					lis.ThumbTrack = this;
					return;
				}
			}
		}
		/// <summary>
		/// Clears ThumbTrack only where it still refers to this track, so a slot taken by another
		/// track survives.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.ThumbTrack == this )
				{
					lish.ThumbTrack = null;
				}
				if( lis != null && lis.ThumbTrack == this )
				{
					lis.ThumbTrack = null;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.ThumbTrack == this )
				{
					lisv.ThumbTrack = null;
				}
				if( lis != null && lis.ThumbTrack == this )
				{
					lis.ThumbTrack = null;
				}
			}
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			lis = this.FindAncestor( typeof(IScrollListener) ) as IScrollListener;
			lisv = this.FindAncestor( typeof(IVerticalScrollListener) ) as IVerticalScrollListener;
			lish = this.FindAncestor( typeof(IHorizontalScrollListener) ) as IHorizontalScrollListener;

			ListenerEnter( Orientation );
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			ListenerLeave( Orientation );

			lis = null; lisv = null; lish = null;
		}
	}
}
