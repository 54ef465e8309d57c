/*
 * Draws one drop target of a docking guide, where E selects both the bitmap shown and where the
 * button sits. UpdateLocation sets alignment, fixed size, grid cell and span from E. OnEChanged
 * runs UpdateLocation and then chooses ImageSource from nine frozen bitmaps. The constructor calls
 * UpdateLocation once because the default value None raises no change callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using System.Windows.Media.Effects;

namespace Draverio.Dock
{
	/// <summary>
	/// MDockDropButton.xaml 的交互逻辑
	/// </summary>
	public partial class MDockDropButton : UserControl
	{
		// ---------------------------------------------------------------------
		// 静态构造
		// ---------------------------------------------------------------------

		public static readonly ImageSource Image_Left = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneLeft.png"));
		/// <summary>
		/// The four inner-pane arrows, the four outer side bitmaps and the centre bitmap are each
		/// loaded once through a pack URI and shared by every button.
		/// </summary>
		public static readonly ImageSource Image_Right = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneRight.png"));
		public static readonly ImageSource Image_Up = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneTop.png"));
		public static readonly ImageSource Image_Down = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneBottom.png"));
		public static readonly ImageSource Image_Leftside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockLeft.png"));
		public static readonly ImageSource Image_Rightside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockRight.png"));
		public static readonly ImageSource Image_Upside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockTop.png"));
		public static readonly ImageSource Image_Downside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockBottom.png"));
		public static readonly ImageSource Image_Center = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneInside.png"));

		/// <summary>
		/// Freezing makes the shared bitmaps read-only, so any instance or thread can use them.
		/// </summary>
		static MDockDropButton()
		{
			// Freeze
			Image_Left.Freeze();
			Image_Right.Freeze();
			Image_Up.Freeze();
			Image_Down.Freeze();
			Image_Leftside.Freeze();
			Image_Rightside.Freeze();
			Image_Upside.Freeze();
			Image_Downside.Freeze();
			Image_Center.Freeze();
		}

		// ---------------------------------------------------------------------
		// 构造/析构
		// ---------------------------------------------------------------------

		public MDockDropButton()
		{
			InitializeComponent();
			UpdateLocation();
		}

		// ---------------------------------------------------------------------
		// 属性
		// ---------------------------------------------------------------------

		public Enum_MDockDrop E
		{
			get { return (Enum_MDockDrop)GetValue(EProperty); }
			set { SetValue(EProperty, value); }
		}

		public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_MDockDrop), typeof(MDockDropButton), new PropertyMetadata(Enum_MDockDrop.None, new PropertyChangedCallback(OnPropertyChanged_E)));

		private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockDropButton)
				(d as MDockDropButton).OnEChanged(e);
		}

		protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
		{
			// Layout is updated first and the bitmap second; both switches must be kept in step
			// when a value is added to Enum_MDockDrop.
			UpdateLocation();

			// Each of the nine positions other than None maps to its own bitmap, and None or any
			// unlisted value clears ImageSource.
			switch (E)
			{
				case Enum_MDockDrop.Downside:
					ImageSource = Image_Downside;
					break;
				case Enum_MDockDrop.Upside:
					ImageSource = Image_Upside;
					break;
				case Enum_MDockDrop.Leftside:
					ImageSource = Image_Leftside;
					break;
				case Enum_MDockDrop.Rightside:
					ImageSource = Image_Rightside;
					break;
				case Enum_MDockDrop.Down:
					ImageSource = Image_Down;
					break;
				case Enum_MDockDrop.Up:
					ImageSource = Image_Up;
					break;
				case Enum_MDockDrop.Left:
					ImageSource = Image_Left;
					break;
				case Enum_MDockDrop.Right:
					ImageSource = Image_Right;
					break;
				case Enum_MDockDrop.Content:
					ImageSource = Image_Center;
					break;
				default:
					ImageSource = null;
					break;
			}
		}

		public ImageSource ImageSource
		{
			get { return (ImageSource)GetValue(ImageSourceProperty); }
			set { SetValue(ImageSourceProperty, value); }
		}

		public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(MDockDropButton), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ImageSource)));

		private static void OnPropertyChanged_ImageSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockDropButton)
				(d as MDockDropButton).OnImageSourceChanged(e);
		}

		protected virtual void OnImageSourceChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Four switches on E run in order: alignment, size, grid cell and span. They are
		/// independent, so a value missing from one switch keeps its previous setting for that
		/// aspect.
		/// </summary>
		public void UpdateLocation()
		{
			// Side positions hug one edge of their area and are centred on the other axis; compass
			// positions and None are centred both ways.
			switch (E)
			{
				case Enum_MDockDrop.Leftside:
					VerticalAlignment = VerticalAlignment.Center;
					HorizontalAlignment = HorizontalAlignment.Left;
					break;
				case Enum_MDockDrop.Rightside:
					VerticalAlignment = VerticalAlignment.Center;
					HorizontalAlignment = HorizontalAlignment.Right;
					break;
				case Enum_MDockDrop.Upside:
					VerticalAlignment = VerticalAlignment.Top;
					HorizontalAlignment = HorizontalAlignment.Center;
					break;
				case Enum_MDockDrop.Downside:
					VerticalAlignment = VerticalAlignment.Bottom;
					HorizontalAlignment = HorizontalAlignment.Center;
					break;
				default:
					VerticalAlignment = VerticalAlignment.Center;
					HorizontalAlignment = HorizontalAlignment.Center;
					break;
			}

			// Leftside and Rightside are 32 wide by 29 high, and Upside and Downside are 29 by 32.
			// Left and Right are 26 by 23, Up and Down are 23 by 26, and Content is 25 square.
			// None has no case, so Width and Height keep their prior values; for example, they
			// stay 26 by 23 after a switch from Left to None.
			switch (E)
			{
				case Enum_MDockDrop.Leftside:
				case Enum_MDockDrop.Rightside:
					Width = 32;
					Height = 29;
					break;
				case Enum_MDockDrop.Upside:
				case Enum_MDockDrop.Downside:
					Width = 29;
					Height = 32;
					break;
				case Enum_MDockDrop.Left:
				case Enum_MDockDrop.Right:
					Width = 26;
					Height = 23;
					break;
				case Enum_MDockDrop.Up:
				case Enum_MDockDrop.Down:
					Width = 23;
					Height = 26;
					break;
				case Enum_MDockDrop.Content:
					Width = 25;
					Height = 25;
					break;
			}

			// The compass positions form a cross around cell (1,1): Up at row 0 column 1, Left at
			// row 1 column 0, Right at row 1 column 2 and Down at row 2 column 1. Side positions
			// and None fall to cell (0,0).
			switch (E)
			{
				case Enum_MDockDrop.Left:
					Grid.SetRow(this, 1);
					Grid.SetColumn(this, 0);
					break;
				case Enum_MDockDrop.Right:
					Grid.SetRow(this, 1);
					Grid.SetColumn(this, 2);
					break;
				case Enum_MDockDrop.Up:
					Grid.SetRow(this, 0);
					Grid.SetColumn(this, 1);
					break;
				case Enum_MDockDrop.Down:
					Grid.SetRow(this, 2);
					Grid.SetColumn(this, 1);
					break;
				case Enum_MDockDrop.Content:
					Grid.SetRow(this, 1);
					Grid.SetColumn(this, 1);
					break;
				default:
					Grid.SetRow(this, 0);
					Grid.SetColumn(this, 0);
					break;
			}

			// Side buttons span two rows and two columns from (0,0), so their edge alignment
			// places them along an edge of that larger area. Every other value is reset to a
			// single cell, which clears any span left by an earlier side value.
			switch (E)
			{
				case Enum_MDockDrop.Leftside:
				case Enum_MDockDrop.Rightside:
				case Enum_MDockDrop.Upside:
				case Enum_MDockDrop.Downside:
					Grid.SetRowSpan(this, 2);
					Grid.SetColumnSpan(this, 2);
					break;
				default:
					Grid.SetRowSpan(this, 1);
					Grid.SetColumnSpan(this, 1);
					break;
			}
		}

		// ---------------------------------------------------------------------
		// 事件处理
		// ---------------------------------------------------------------------

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
		}
	}
}
