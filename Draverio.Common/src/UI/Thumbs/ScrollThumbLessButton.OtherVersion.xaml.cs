/*
 * A RepeatButton acting as the scroll bar's decrease arrow. It draws a small triangle and binds
 * the line-left or line-up scroll command according to Orientation, then registers itself as
 * LessButton with a listener found among its ancestors. UpdateOrientation builds the arrow and
 * command; the Orientation callback reruns it and moves the registration from the old
 * orientation's listener to the new one. Loaded fills and Unloaded clears the three listener
 * fields that the registration steps read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Draverio.Common.UI.Thumbs
{
	public partial class ScrollThumbLessButton : RepeatButton
	{
		private IScrollListener lis = null;
		private IVerticalScrollListener lisv = null;
		private IHorizontalScrollListener lish = null;
		public ScrollThumbLessButton()
		{
			InitializeComponent();
			// The Orientation callback does not fire for the Horizontal default, so the arrow and
			// command are built once here. Without this call, ArrowShape would stay null and no
			// command would be bound.
			UpdateOrientation();
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
	#region Thumbs.Orientation
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScrollThumbLessButton),
				new PropertyMetadata(Orientation.Horizontal,new PropertyChangedCallback(OnPropertyChanged_Orientation)));
		
		private static void OnPropertyChanged_Orientation(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumbLessButton)
			{
				((ScrollThumbLessButton)d).OnOrientationChanged(e);
			}
		}
		/// <summary>
		/// Rebuilds the arrow and command first, then moves the registration. The leave/enter pair
		/// has an effect only after OnLoaded has found listeners.
		/// </summary>
		protected virtual void OnOrientationChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateOrientation();
			ListenerLeave( (Orientation)e.OldValue );
			ListenerEnter( (Orientation)e.NewValue );
		}
	#endregion
	#region Thumbs.ArrowShape
		public Geometry ArrowShape
		{
			get { return (Geometry)GetValue(ArrowShapeProperty); }
			set { SetValue(ArrowShapeProperty, value); }
		}
		/// <summary>
		/// Holds the geometry built by UpdateOrientation. A value set from outside is replaced the
		/// next time Orientation changes.
		/// </summary>
		public static readonly DependencyProperty ArrowShapeProperty =
			DependencyProperty.Register("ArrowShape", typeof(Geometry), typeof(ScrollThumbLessButton), 
				new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ArrowShape)));
		private static void OnPropertyChanged_ArrowShape(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumbLessButton)
			{
				((ScrollThumbLessButton)d).OnArrowShapeChanged(e);
			}
		}
		protected virtual void OnArrowShapeChanged(DependencyPropertyChangedEventArgs e)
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
			DependencyProperty.Register("IsMouseOverOutOfCaptured", typeof(bool), typeof(ScrollThumbLessButton),
				new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsMouseOverOutOfCaptured)));

		private static void OnPropertyChanged_IsMouseOverOutOfCaptured(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumbLessButton)
			{
				((ScrollThumbLessButton)d).OnIsMouseOverOutOfCapturedChanged(e);
			}
		}
		private void OnIsMouseOverOutOfCapturedChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}
	#endregion
	#region Thumbs.IsPressedOutOfCaptured
		public bool IsPressedOutOfCaptured
		{
			get { return (bool)GetValue(IsPressedOutOfCapturedProperty); }
			set { SetValue(IsPressedOutOfCapturedProperty, value); }
		}

		public static readonly DependencyProperty IsPressedOutOfCapturedProperty =
			DependencyProperty.Register("IsPressedOutOfCaptured", typeof(bool), typeof(ScrollThumbLessButton),
				new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsPressedOutOfCaptured)));

		private static void OnPropertyChanged_IsPressedOutOfCaptured(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ScrollThumbLessButton)
			{
				((ScrollThumbLessButton)d).OnIsPressedOutOfCapturedChanged(e);
			}
		}
		private void OnIsPressedOutOfCapturedChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}
	#endregion
	#region Thumbs.Update
		/// <summary>
		/// With w = 8 and h = 4, the horizontal arrow is the closed, filled triangle
		/// (4,0)-(0,4)-(4,8): it points left and is 4 wide by 8 tall. The vertical arrow is
		/// (0,4)-(4,0)-(8,4): it points up and is 8 wide by 4 tall. Each call creates a fresh
		/// StreamGeometry and replaces ArrowShape rather than editing the old one.
		/// </summary>
		protected void UpdateOrientation()
		{
			double w = 8.0;
			double h = 4.0;
			StreamGeometry g = new StreamGeometry();
			if( Orientation == Orientation.Horizontal )
			{
				using( StreamGeometryContext c = g.Open() )
				{
					c.BeginFigure( new Point(h,0.0), true, true );
					c.LineTo( new Point(0.0,w/2.0), true, true );
					c.LineTo( new Point(h,w), true, true );
				}
				Command = ScrollBar.LineLeftCommand;
				ArrowShape = g;
			}
			else
			{
				using( StreamGeometryContext c = g.Open() )
				{
					c.BeginFigure( new Point(0.0,h), true, true );
					c.LineTo( new Point(w/2.0,0.0), true, true );
					c.LineTo( new Point(w,h), true, true );
				}
				Command = ScrollBar.LineUpCommand;
				ArrowShape = g;
			}
		}
	#endregion
	#region Thumbs.Listen
		/// <summary>
		/// Hands this button to one listener's LessButton slot, preferring the listener that
		/// matches the orientation and falling back to the general one.
		/// </summary>
		protected void ListenerEnter( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null )
				{
					lish.LessButton = this;
					return;
				}
				else if( lis != null )
				{
					lis.LessButton = this;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null )
				{
					lisv.LessButton = this;
					return;
				}
				else if( lis != null )
				{
					lis.LessButton = this;
					return;
				}
			}
		}
		/// <summary>
		/// Clears LessButton on the matching listener and on the general one, but only where the
		/// slot still refers to this button.
		/// </summary>
		protected void ListenerLeave( Orientation _ori )
		{
			if( _ori == Orientation.Horizontal )
			{
				if( lish != null && lish.LessButton == this )
				{
					lish.LessButton = null;
				}
				if( lis != null && lis.LessButton == this )
				{
					lis.LessButton = null;
					return;
				}
			}
			else if( _ori == Orientation.Vertical )
			{
				if( lisv != null && lisv.LessButton == this )
				{
					lisv.LessButton = null;
				}
				if( lis != null && lis.LessButton == this )
				{
					lis.LessButton = null;
				}
			}
		}
	#endregion
	#region About Window Event
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Casting with as leaves a field null when no suitable ancestor exists, and the
			// registration methods then skip it.
			lis = this.FindAncestor( typeof(IScrollListener) ) as IScrollListener;
			lisv = this.FindAncestor( typeof(IVerticalScrollListener) ) as IVerticalScrollListener;
			lish = this.FindAncestor( typeof(IHorizontalScrollListener) ) as IHorizontalScrollListener;

			ListenerEnter( Orientation );
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Leave before clearing the fields, since ListenerLeave needs them to reach the slots.
			ListenerLeave( Orientation );

			lis = null; lisv = null; lish = null;
		}
	#endregion
	}
}
