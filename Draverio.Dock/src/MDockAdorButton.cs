/*
 * Renders a small caption button for a dock pane, with its icon picked from a fixed set of frozen
 * bitmaps. The E property chooses the button kind and IsDockFocus chooses between the plain and
 * the focused image. A change to either one runs UpdateIcon, which writes UI_Image.Source. When E
 * is None the button collapses and shows no image. The focused image is also used whenever the
 * shared MDockPanel.GlobalVisualStyle reports a dark background, and that style is read at the
 * moment UpdateIcon runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Linq.Expressions;
using System.Windows.Interop;
using Draverio.Common;
using Microsoft.Win32;

namespace Draverio.Dock
{
	/// <summary>
	/// MDockAdorButton.xaml 的交互逻辑
	/// </summary>
	public partial class MDockAdorButton : Button
	{
		// -------------------------------------------------------------------------
		// 静态构造
		// -------------------------------------------------------------------------

		public static readonly ImageSource Image_AutoHide = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinAutoHide.png"));
		/// <summary>
		/// Each button kind has a plain bitmap and a _Focused bitmap, loaded through a pack URI
		/// from the Images folder of the Draverio.Dock assembly. All twelve are created once per
		/// process and shared by every button.
		/// </summary>
		public static readonly ImageSource Image_AutoHide_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinAutoHide_Focused.png"));
		public static readonly ImageSource Image_Close = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinClose.png"));
		public static readonly ImageSource Image_Close_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinClose_Focused.png"));
		public static readonly ImageSource Image_Dock = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinDock.png"));
		public static readonly ImageSource Image_Dock_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinDock_Focused.png"));
		public static readonly ImageSource Image_Menu = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMenu.png"));
		public static readonly ImageSource Image_Menu_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMenu_Focused.png"));
		public static readonly ImageSource Image_Maximize = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMaximize.png"));
		public static readonly ImageSource Image_Maximize_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMaximize_Focused.png"));
		public static readonly ImageSource Image_Restore = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinRestore.png"));
		public static readonly ImageSource Image_Restore_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinRestore_Focused.png"));

		/// <summary>
		/// Freezing makes each shared bitmap read-only, so one instance can serve every button on
		/// any thread without WPF tracking changes to it. The static field initializers have
		/// already run by the time this body executes.
		/// </summary>
		static MDockAdorButton()
		{
			// Freeze
			Image_AutoHide.Freeze();
			Image_AutoHide_Focused.Freeze();
			Image_Close.Freeze();
			Image_Close_Focused.Freeze();
			Image_Dock.Freeze();
			Image_Dock_Focused.Freeze();
			Image_Menu.Freeze();
			Image_Menu_Focused.Freeze();
			Image_Maximize.Freeze();
			Image_Maximize_Focused.Freeze();
			Image_Restore.Freeze();
			Image_Restore_Focused.Freeze();
		}

		// -------------------------------------------------------------------------
		// 构造/析构函数
		// -------------------------------------------------------------------------

		public MDockAdorButton() : base()
		{
			// InitializeComponent creates UI_Image, which UpdateIcon writes to. No E callback
			// fires for the default value, so the None visibility is set here.
			InitializeComponent();
			Visibility = E == Enum_MDockAdorButton.None ? Visibility.Collapsed : Visibility.Visible;
		}

		// -------------------------------------------------------------------------
		// DP - E
		// -------------------------------------------------------------------------

		public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_MDockAdorButton), typeof(MDockAdorButton), new PropertyMetadata(Enum_MDockAdorButton.None, new PropertyChangedCallback(OnPropertyChanged_E)));

		public Enum_MDockAdorButton E
		{
			get { return (Enum_MDockAdorButton)GetValue(EProperty); }
			set { SetValue(EProperty, value); }
		}

		private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The static callback forwards to the instance's virtual handler, so a subclass can
			// extend the reaction by overriding OnEChanged.
			if (d is MDockAdorButton)
				(d as MDockAdorButton).OnEChanged(e);
		}

		protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
		{
			// Visibility is recomputed before the icon, so in the same change a switch to None
			// collapses the button and a switch away from None shows it again.
			Visibility = E == Enum_MDockAdorButton.None ? Visibility.Collapsed : Visibility.Visible;

			this.UpdateIcon();
		}

		// -------------------------------------------------------------------------
		// DP - IsDockFocus
		// -------------------------------------------------------------------------

		public static readonly DependencyProperty IsDockFocusProperty = DependencyProperty.Register("IsDockFocus", typeof(Boolean), typeof(MDockAdorButton), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsDockFocus)));

		public Boolean IsDockFocus
		{
			get { return (Boolean)GetValue(IsDockFocusProperty); }
			set { SetValue(IsDockFocusProperty, value); }
		}

		private static void OnPropertyChanged_IsDockFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdorButton)
				(d as MDockAdorButton).OnIsDockFocusChanged(e);
		}

		protected virtual void OnIsDockFocusChanged(DependencyPropertyChangedEventArgs e)
		{
			// Only the image changes on a focus change; visibility depends on E alone.
			this.UpdateIcon();
		}

		/// <summary>
		/// Maps E to its image pair and picks the _Focused image when IsDockFocus is true or the
		/// global style has a dark background. Example: E = Close with IsDockFocus = false gives
		/// Image_Close_Focused on a dark background and Image_Close on a light one. The global
		/// style is read only here, so after a style change the icon updates only when E or
		/// IsDockFocus next changes.
		/// </summary>
		protected void UpdateIcon()
		{
			switch (E)
			{
				case Enum_MDockAdorButton.AutoHide:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_AutoHide_Focused : Image_AutoHide;
					break;
				case Enum_MDockAdorButton.Pinned:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Dock_Focused : Image_Dock;
					break;
				case Enum_MDockAdorButton.Menu:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Menu_Focused : Image_Menu;
					break;
				case Enum_MDockAdorButton.Maximize:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Maximize_Focused : Image_Maximize;
					break;
				case Enum_MDockAdorButton.Restore:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Restore_Focused : Image_Restore;
					break;
				case Enum_MDockAdorButton.Close:
					UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Close_Focused : Image_Close;
					break;
				// None and any value without a case clear the image, which matches the collapsed
				// state set for None.
				default:
					UI_Image.Source = null;
					break;
			}
		}
	}
}
