/*
 * A user control that is placed and sized on a parent Canvas from its Area rectangle, and that
 * also carries an IsDropDown flag as a dependency property. Each property's static change callback
 * forwards to an instance method on the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.MainTabs
{
	/// <summary>
	/// Interaction logic for MainTabDropArea.xaml
	/// </summary>
	public partial class MainTabDropArea : UserControl
	{
		/// <summary>
		/// The default is a zero rectangle, so the change callback runs only once a different Area
		/// is set. Until then, the control keeps whatever position and size its XAML gives it.
		/// </summary>
		public static readonly DependencyProperty AreaProperty =
			DependencyProperty.Register(
				"Area", typeof( Rect ), typeof( MainTabDropArea ),
				new PropertyMetadata( default( Rect ), OnPropertyChanged_Area ) );

		public static readonly DependencyProperty IsDropDownProperty =
			DependencyProperty.Register(
				"IsDropDown", typeof( bool ), typeof( MainTabDropArea ),
				new PropertyMetadata( false, OnPropertyChanged_IsDropDown ) );

		public MainTabDropArea()
		{
			InitializeComponent();
		}

		public Rect	Area
		{
			get { return (Rect)GetValue( AreaProperty ); }
			set { SetValue( AreaProperty, value ); }
		}

		private static void OnPropertyChanged_Area( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is MainTabDropArea )
			{
				( d as MainTabDropArea ).OnAreaPropertyChanged( e );
			}
		}

		protected void OnAreaPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			// Canvas.Left and Canvas.Top affect layout only when the parent is a Canvas. For
			// example, an Area of (10, 20, 300, 40) puts the control at left 10, top 20, with
			// width 300 and height 40.
			Canvas.SetLeft( this, Area.X );
			Canvas.SetTop( this, Area.Y );
			Width = Area.Width;
			Height = Area.Height;
		}


		public bool	IsDropDown
		{
			get { return (bool)GetValue( IsDropDownProperty ); }
			set { SetValue( IsDropDownProperty, value ); }
		}

		private static void OnPropertyChanged_IsDropDown( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is MainTabDropArea )
			{
				( d as MainTabDropArea ).OnIsDropDownPropertyChanged( e );
			}
		}

		protected void OnIsDropDownPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
		}
	}
}
