/*
 * Title line of the main window: it shows the title, the minimize, maximize, restore and close
 * buttons, and the command bar. WindowState decides which of maximize and restore is visible, and
 * the buttons act on the main window from Common.App.MW. ApplyConfig pulls fonts and colors from
 * the app's font and color sets, then passes on to the bar. LayoutStyleChange switches between the
 * two layouts of the general settings.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// MainWindowTopline.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindowTopline : UserControl
	{
		public MainWindowTopline()
		{
			this.InitializeComponent();
			// Starting background, used until ApplyConfig sets the configured one.
			this.Background = Brushes.White;
		}


		#region DependencyProperty: WindowState

		/// <summary>
		/// ウィンドウ表示形式を取得または設定する
		/// </summary>
		public WindowState WindowState
		{
			get { return (WindowState)GetValue(WindowStateProperty); }
			set { SetValue(WindowStateProperty, value); }
		}

		/// <summary>
		/// Defaults to Normal. The buttons below change the main window's state, not this property,
		/// so button visibility only follows when this property is updated too.
		/// </summary>
		public static readonly DependencyProperty WindowStateProperty =
			DependencyProperty.Register(
				nameof(WindowState),
				typeof(WindowState),
				ownerType: typeof(MainWindowTopline),
				new PropertyMetadata(
					WindowState.Normal,
					OnPropertyChanged_WindowState
				)
			);

		private static void OnPropertyChanged_WindowState(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is MainWindowTopline me)) { return; }
			me.OnWindowStateChanged(e);
		}

		protected virtual void OnWindowStateChanged(DependencyPropertyChangedEventArgs e)
		{
			// Maximized shows only restore and Normal shows only maximize; Minimized collapses
			// both.
			this.BN_Res.Visibility = this.WindowState == WindowState.Maximized ? Visibility.Visible : Visibility.Collapsed;
			this.BN_Max.Visibility = this.WindowState == WindowState.Normal ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion
		#region DependencyProperty: Title

		/// <summary>
		/// タイトルを取得または設定する
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Defaults to the empty string; its change hook does nothing.
		/// </summary>
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register(
				nameof(Title),
				typeof(string),
				ownerType: typeof(MainWindowTopline),
				new PropertyMetadata(
					string.Empty,
					OnPropertyChanged_Title
				)
			);

		private static void OnPropertyChanged_Title(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is MainWindowTopline me)) { return; }
			me.OnTitleChanged(e);
		}

		protected virtual void OnTitleChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Applies the topline font to the title, then background, foreground, border and hover
		/// brushes to the window buttons, then builds their vertical gradient backgrounds, and
		/// finally configures the bar. Call again after the font or color settings change.
		/// </summary>
		public void ApplyConfig()
		{
			//フォント
			Common.App.FS[Enum_FontUsage.Topline, Enum_FontStatus.Default]?.Apply(this.TL_Title, Enum_ApplyAttribute.All);

			//色
			ColorUnit c;
			c = Common.App.RS[Enum_ColorUsage.Topline, Enum_ColorStatus.Background];
			this.Background = c.Brush;
			c = Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.Foreground];
			this.BN_Res.Foreground
			= this.BN_Cls.Foreground
			= this.BN_Max.Foreground
			= this.BN_Min.Foreground
			= c.Brush;
			c = Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.Border];
			this.BN_Res.BorderBrush
			= this.BN_Cls.BorderBrush
			= this.BN_Max.BorderBrush
			= this.BN_Min.BorderBrush
			= c.Brush;
			c = Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.MouseOver];
			this.BN_Res.BackgroundMouseOver
			= this.BN_Res.BackgroundMouseOver
			= this.BN_Max.BackgroundMouseOver
			= this.BN_Min.BackgroundMouseOver
			= c.Brush;
			{
				// Up to three configured colors become gradient stops; the close button gets its
				// own set below.
				List<ColorUnit> cus = new List<ColorUnit>();
				GradientStopCollection gsc;

				gsc = new GradientStopCollection();
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.Gradient0]);
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.Gradient1]);
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowButton, Enum_ColorStatus.Gradient2]);
				foreach (ColorUnit cu in cus)
				{
					// Colors that are missing or not solid are skipped, and the offset comes from
					// how many stops were already added. If Gradient1 is skipped, Gradient2 takes
					// offset 0.4 instead of 0.6.
					if (cu?.Brush is SolidColorBrush b)
					{
						GradientStop gs = new GradientStop(
							b.Color,
							gsc.Count == 0 ? 0
						: gsc.Count == 1 ? 0.4
						: gsc.Count == 2 ? 0.6
						: 1
						);
						gsc.Add(gs);
					}
				}
				// Vertical gradient from top (0,0) to bottom (0,1), shared by the minimize,
				// maximize and restore buttons.
				this.BN_Res.BackgroundDefault
				= this.BN_Max.BackgroundDefault
				= this.BN_Min.BackgroundDefault
				= new LinearGradientBrush(gsc)
				{
					StartPoint = new Point(0, 0),
					EndPoint = new Point(0, 1),
				};
				cus.Clear();

				gsc = new GradientStopCollection();
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowCloseButton, Enum_ColorStatus.Gradient0]);
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowCloseButton, Enum_ColorStatus.Gradient1]);
				cus.Add(Common.App.RS[Enum_ColorUsage.MainWindowCloseButton, Enum_ColorStatus.Gradient2]);
				foreach (ColorUnit cu in cus)
				{
					if (cu?.Brush is SolidColorBrush b)
					{
						GradientStop gs = new GradientStop(
							b.Color,
							gsc.Count == 0 ? 0
						: gsc.Count == 1 ? 0.4
						: gsc.Count == 2 ? 0.6
						: 1
						);
						gsc.Add(gs);
					}
				}
				// Only the close button uses this gradient, through its BackgroundClose property.
				this.BN_Cls.BackgroundClose = new LinearGradientBrush(gsc)
				{
					StartPoint = new Point(0, 0),
					EndPoint = new Point(0, 1),
				};
			}
			// The bar loads its own theme images and reloads its icons.
			this.UI_Bar.ApplyConfig();
		}

		/// <summary>
		/// Siemens (the modern style) shows the command bar with a centred title. Tranditional hides it and shows the app icon with
		/// the title at the left. Any other value changes nothing.
		/// </summary>
		public void LayoutStyleChange()
		{
			switch (Common.App.MC.GS.LayoutStyle)
			{
				case Enum_LayoutStyle.Siemens:
					this.UI_Bar.Visibility = Visibility.Visible;
					this.SP_Title.HorizontalAlignment = HorizontalAlignment.Center;
					this.UI_AppIcon.Visibility = Visibility.Collapsed;
					break;
				case Enum_LayoutStyle.Tranditional:
					this.UI_Bar.Visibility = Visibility.Collapsed;
					this.SP_Title.HorizontalAlignment = HorizontalAlignment.Left;
					this.UI_AppIcon.Visibility = Visibility.Visible;
					break;
			}
			return;
		}


		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
		}


		/// <summary>
		/// Each of these handlers acts on the application's main window, not on the window that
		/// hosts this control.
		/// </summary>
		private void BN_Min_Click(object sender, RoutedEventArgs e)
		{
			((Window)Common.App.MW).WindowState = WindowState.Minimized;
		}

		private void BN_Max_Click(object sender, RoutedEventArgs e)
		{
			((Window)Common.App.MW).WindowState = WindowState.Maximized;
		}

		private void BN_Res_Click(object sender, RoutedEventArgs e)
		{
			((Window)Common.App.MW).WindowState = WindowState.Normal;
		}

		private void BN_Cls_Click(object sender, RoutedEventArgs e)
		{
			// Closes the main window; any close handling is left to that window.
			Common.App.MW.Close();
			return;
		}
	}
}
