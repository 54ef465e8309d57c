/*
 * A WPF scroll-track thumb that stays out of keyboard focus, sizes an inner mark by orientation,
 * and registers itself with a listener found among its ancestors. On Loaded it looks up ancestors
 * implementing the three listener interfaces and hands itself to one of them through its Thumb
 * property. When Orientation changes, it first withdraws from the slot it held under the old
 * orientation and then enters under the new one. On Unloaded it withdraws and forgets the
 * listeners. The listener fields are filled only between Loaded and Unloaded, so an orientation
 * change outside that window moves the mark size but registers nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.Thumbs
{
	public partial class ScrollThumb : Thumb
	{
		/// <summary>
		/// These fields stay null until OnLoaded fills them and are reset by OnUnloaded.
		/// ListenerEnter and ListenerLeave skip any field that is null.
		/// </summary>
		private IScrollListener lis = null;
		private IVerticalScrollListener lisv = null;
		private IHorizontalScrollListener lish = null;
		public ScrollThumb()
		{
			InitializeComponent();
			// Keeps the thumb out of the tab order and unable to take keyboard focus.
			this.IsTabStop = false;
			this.Focusable = false;
			// Listener lookup runs on every Loaded and is undone on every Unloaded, so a thumb
			// that is unloaded and loaded again re-registers with the ancestors it has then.
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
	#region Thumbs.Orientation
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// The callback does not run for the Horizontal default. A horizontal thumb therefore keeps
		/// the InnerWidth/InnerHeight defaults of 4 by 10 until Orientation actually changes.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScrollThumb),
				new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnPropertyChanged_Orientation)));

		private static void OnPropertyChanged_Orientation(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnOrientationChanged(e);
			}
		}
		/// <summary>
		/// Swaps the inner mark between 4 wide by 10 tall for Horizontal and 10 wide by 4 tall for
		/// Vertical, then moves the registration, leaving before entering. Example, Horizontal to
		/// Vertical: lish.Thumb and lis.Thumb are cleared if they point here, then lisv.Thumb is
		/// set, or lis.Thumb when no vertical listener exists.
		/// </summary>
		private void OnOrientationChanged(DependencyPropertyChangedEventArgs e)
		{
			if( Orientation == Orientation.Horizontal )
			{
				InnerWidth = 4.0; InnerHeight = 10.0;
			}
			else
			{
				InnerWidth = 10.0; InnerHeight = 4.0;
			}
			ListenerLeave( (Orientation)e.OldValue );
			ListenerEnter( (Orientation)e.NewValue );
		}
	#endregion
	#region Thumbs.InnerWidth & Thumbs.InnerHeight & Thumbs.InnerStroke
		public double InnerWidth
		{
			get { return (double)GetValue(InnerWidthProperty); }
			set { SetValue(InnerWidthProperty, value); }
		}

		public static readonly DependencyProperty InnerWidthProperty =
			DependencyProperty.Register("InnerWidth", typeof(double), typeof(ScrollThumb),
				new PropertyMetadata(4.0, new PropertyChangedCallback(OnPropertyChanged_InnerWidth)));

		private static void OnPropertyChanged_InnerWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnInnerWidthChanged(e);
			}
		}
		private void OnInnerWidthChanged(DependencyPropertyChangedEventArgs e)
		{

		}
		public double InnerHeight
		{
			get { return (double)GetValue(InnerHeightProperty); }
			set { SetValue(InnerHeightProperty, value); }
		}

		public static readonly DependencyProperty InnerHeightProperty =
			DependencyProperty.Register("InnerHeight", typeof(double), typeof(ScrollThumb),
				new PropertyMetadata(10.0, new PropertyChangedCallback(OnPropertyChanged_InnerHeight)));

		private static void OnPropertyChanged_InnerHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnInnerHeightChanged(e);
			}
		}
		private void OnInnerHeightChanged(DependencyPropertyChangedEventArgs e)
		{

		}
		public Brush InnerStroke
		{
			get { return (Brush)GetValue(InnerStrokeProperty); }
			set { SetValue(InnerStrokeProperty, value); }
		}
		/// <summary>
		/// The default brush is grey with alpha 0x80, about half opaque. As a metadata default,
		/// that one brush instance is shared by every ScrollThumb that sets no InnerStroke of its
		/// own.
		/// </summary>
		public static readonly DependencyProperty InnerStrokeProperty =
			DependencyProperty.Register("InnerStroke", typeof(Brush), typeof(ScrollThumb),
				new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x80, 0x80, 0x80, 0x80)), new PropertyChangedCallback(OnPropertyChanged_InnerStroke)));
		private static void OnPropertyChanged_InnerStroke(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnInnerStrokeChanged(e);
			}
		}
		private void OnInnerStrokeChanged(DependencyPropertyChangedEventArgs e)
		{

		}
	#endregion
	#region Thumbs.IsMouseOverOutOfCaptured
		public bool IsMouseOverOutOfCaptured
		{
			get { return (bool)GetValue(IsMouseOverOutOfCapturedProperty); }
			set { SetValue(IsMouseOverOutOfCapturedProperty, value); }
		}

		public static readonly DependencyProperty IsMouseOverOutOfCapturedProperty =
			DependencyProperty.Register("IsMouseOverOutOfCaptured", typeof(bool), typeof(ScrollThumb),
				new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsMouseOverOutOfCaptured)));

		private static void OnPropertyChanged_IsMouseOverOutOfCaptured(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnIsMouseOverOutOfCapturedChanged(e);
			}
		}
		private void OnIsMouseOverOutOfCapturedChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}
	#endregion
	#region Thumbs.IsDraggingOutOfCaptured
		public bool IsDraggingOutOfCaptured
		{
			get { return (bool)GetValue(IsDraggingOutOfCapturedProperty); }
			set { SetValue(IsDraggingOutOfCapturedProperty, value); }
		}

		public static readonly DependencyProperty IsDraggingOutOfCapturedProperty =
			DependencyProperty.Register("IsDraggingOutOfCaptured", typeof(bool), typeof(ScrollThumb),
				new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsDraggingOutOfCaptured)));

		private static void OnPropertyChanged_IsDraggingOutOfCaptured(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumb)
			{
				((ScrollThumb)d).OnIsDraggingOutOfCapturedChanged(e);
			}
		}
		private void OnIsDraggingOutOfCapturedChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}
	#endregion
	#region Thumbs.Listen
		/// <summary>
		/// Registers with at most one listener: the one matching the orientation if it was found,
		/// otherwise the general IScrollListener. Whatever that slot held before is overwritten.
		/// </summary>
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null )
				{
					lish.Thumb = this;
					return;
				}
				else if( lis != null )
				{
					lis.Thumb = this;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null )
				{
					lisv.Thumb = this;
					return;
				}
				else if( lis != null )
				{
					lis.Thumb = this;
					return;
				}
			}
		}
		/// <summary>
		/// Clears both the matching listener and the general one, but only where the slot still
		/// refers to this thumb. A slot already taken by another thumb is left untouched.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.Thumb == this )
				{
					lish.Thumb = null;
				}
				if( lis != null && lis.Thumb == this )
				{
					lis.Thumb = null;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.Thumb == this )
				{
					lisv.Thumb = null;
				}
				if( lis != null && lis.Thumb == this )
				{
					lis.Thumb = null;
					return;
				}
			}
		}
	#endregion
#region About Window Event
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Each result is cast with as, so a missing or non-matching ancestor leaves the field
			// null. One ancestor can fill several fields if it implements several interfaces.
			lis = this.FindAncestor( typeof(IScrollListener) ) as IScrollListener;
			lisv = this.FindAncestor( typeof(IVerticalScrollListener) ) as IVerticalScrollListener;
			lish = this.FindAncestor( typeof(IHorizontalScrollListener) ) as IHorizontalScrollListener;

			// Registers under the current Orientation, since any earlier orientation change found
			// no listeners.
			ListenerEnter( Orientation );
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Must run before the fields are cleared, because ListenerLeave reads them.
			ListenerLeave( Orientation );

			lis = null; lisv = null; lish = null;
		}
#endregion
	}
}
