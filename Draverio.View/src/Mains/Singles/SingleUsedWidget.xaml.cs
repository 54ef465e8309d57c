/*
 * A user control sizes itself to the main window and shows download and close buttons wired to
 * application commands. Setting MainWindow subscribes to that window's SizeChanged event. Each
 * resize, and each change of WindowState, recomputes Width and Height from the window's actual
 * size. Setting Project calls Update, which decides from the project's license attributes whether
 * the download button is shown. The constructor gives each button a command plus a caption and
 * icon that are bound to that command.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.Mains.Singles
{
	/// <summary>
	/// SingleUsedWidget.xaml の相互作用ロジック
	/// </summary>
	public partial class SingleUsedWidget : UserControl
	{

		#region MainWindow
		/// <summary>プロパティ。メインウィンドウをセット、取得</summary>
		public IMainWindow MainWindow
		{
			get { return (IMainWindow)this.GetValue(MainWindowProperty); }
			set { this.SetValue(MainWindowProperty, value); }
		}
		/// <summary>プロパティ。メインウィンドウをセット、取得</summary>
		public static readonly DependencyProperty MainWindowProperty =
			DependencyProperty.Register(nameof(MainWindow), typeof(IMainWindow), typeof(SingleUsedWidget)
			, new PropertyMetadata()
			{
				DefaultValue = null,
				PropertyChangedCallback = OnPropertyChanged_IsCloseButton,
			});

		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		private static void OnPropertyChanged_IsCloseButton(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SingleUsedWidget win)
			{
				win.OnMainWindowChanged(e);
			}
		}
		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		protected virtual void OnMainWindowChanged(DependencyPropertyChangedEventArgs e)
		{
			// The old window is unhooked before the new one is hooked, so a replaced window stops
			// resizing this control. Only values that are also a Window are hooked, so any other
			// IMainWindow gets no resize tracking.
			if (e.OldValue is Window ow)
				ow.SizeChanged -= OnWorkspaceSizeChanged;
			if (e.NewValue is Window nw)
				nw.SizeChanged += OnWorkspaceSizeChanged;
		}
		#endregion MainWindow

		#region WindowState
		/// <summary>プロパティ。MainWindow.WindowStateと同じものが入る</summary>
		public WindowState WindowState
		{
			get { return (WindowState)GetValue(WindowStateProperty); }
			set { SetValue(WindowStateProperty, value); }
		}
		/// <summary>プロパティ。MainWindow.WindowStateと同じものが入る</summary>
		public static readonly DependencyProperty WindowStateProperty =
			DependencyProperty.Register(nameof(WindowState), typeof(WindowState), typeof(SingleUsedWidget)
			, new PropertyMetadata()
			{
				DefaultValue = WindowState.Normal,
				PropertyChangedCallback = OnPropertyChanged_WindowState,
			});

		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		private static void OnPropertyChanged_WindowState(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SingleUsedWidget win)
			{
				win.OnWindowStateChanged(e);
			}
		}
		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		protected virtual void OnWindowStateChanged(DependencyPropertyChangedEventArgs e)
		{
			if (MainWindow != null)
			{
				// In full-screen mode the control takes the window's whole actual size; otherwise
				// a maximized window gives 16 less on each axis.
				if (MainWindow?.IsFullScreenMaximize ?? false)
				{
					Width = MainWindow.ActualWidth;
					Height = MainWindow.ActualHeight;
				}
				else if (WindowState == WindowState.Maximized)
				{
					// For example, a maximized 1920×1080 window gives 1904×1064. Math.Max keeps a
					// very small window, such as 10 wide, at 0 rather than a negative size.
					Width = Math.Max(0, MainWindow.ActualWidth - 16);
					Height = Math.Max(0, MainWindow.ActualHeight - 16);
				}
				else
				{
					Width = MainWindow.ActualWidth;
					Height = MainWindow.ActualHeight;
				}
			}
		}
		#endregion WindowState

		#region Project
		/// <summary>プロパティ参照。プロジェクトをセットまたは取得</summary>
		public IProject Project
		{
			get { return (IProject)GetValue(ProjectProperty); }
			set { SetValue(ProjectProperty, value); }
		}
		/// <summary>プロパティ。プロジェクトをセットまたは取得</summary>
		public static readonly DependencyProperty ProjectProperty =
			DependencyProperty.Register(nameof(Project), typeof(IProject), typeof(SingleUsedWidget)
			, new PropertyMetadata()
			{
				DefaultValue = null,
				PropertyChangedCallback = OnPropertyChanged_Project,
			});

		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SingleUsedWidget win)
			{
				win.OnProjectChanged(e);
			}
		}
		/// <summary>プロパティの変更時に実行。DependencyPropertyの反映ロジックを記述</summary>
		protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
		{
			// Assigning null does not hide anything, because Update returns early and the buttons
			// keep their current visibility.
			Update();
		}
		#endregion Project

		/// <summary>コンストラクタ。個々の初期化処理を記述</summary>
		public SingleUsedWidget()
		{
			InitializeComponent();
			// InitializeComponent must run first, because it creates the BN_Download and BN_Close
			// elements used here.
			InstallCommand(BN_Download, App.MC.GetCommand(Enum_MUICommand.Download));
			InstallCommand(BN_Close, App.MC.GetCommand(Enum_MUICommand.Close));
		}

		/// <summary>コマンドのインストール</summary>
		protected void InstallCommand(Button btn, ICommand cmd)
		{
			IMCommand mcmd = MCommand.Get(cmd);
			btn.Command = mcmd;
			btn.Padding = new Thickness(6);
			// Existing DockPanel content is reused, and any other content is replaced with an
			// empty DockPanel.
			if (!(btn.Content is DockPanel dp))
			{
				dp = new DockPanel();
				btn.Content = dp;
			}
			// Children are added until there are two, so the text comes first and the image
			// second. A panel that already has two or more children is left unchanged.
			while (dp.Children.Count < 2)
			{
				switch (dp.Children.Count)
				{
					case 0:
						TextBlock tb = new TextBlock();
						// The caption is docked to the bottom. The image added later is the last
						// child, so the DockPanel lets it fill the space that remains.
						DockPanel.SetDock(tb, System.Windows.Controls.Dock.Bottom);
						tb.HorizontalAlignment = HorizontalAlignment.Center;
						tb.VerticalAlignment = VerticalAlignment.Center;
						tb.FontSize = 14;
						// The binding's source is the button and its path goes through
						// Button.Command, so the caption follows whichever command is assigned. It
						// tracks that command's LangText value.
						BindingOperations.SetBinding(tb, TextBlock.TextProperty, new Binding($"{nameof(Button.Command)}.{nameof(IMCommand.LangText)}")
						{
							Source = btn,
							Mode = BindingMode.OneWay,
						});
						dp.Children.Add(tb);
						break;
					case 1:
						Image img = new Image();
						img.VerticalAlignment = VerticalAlignment.Stretch;
						img.HorizontalAlignment = HorizontalAlignment.Stretch;
						img.Margin = new Thickness(4);
						img.Stretch = Stretch.Uniform;
						// The icon is bound the same way, through the button's Command to the
						// command's Icon.
						BindingOperations.SetBinding(img, Image.SourceProperty, new Binding($"{nameof(Button.Command)}.{nameof(IMCommand.Icon)}")
						{
							Source = btn,
							Mode = BindingMode.OneWay,
						});
						dp.Children.Add(img);
						break;
				}
			}
		}

		/// <summary>表示を更新</summary>
		public void Update()
		{
			// With no project there is nothing to judge the license by, so visibility is left as
			// it is.
			if (Project == null)
				return;
			// Only the presence of the key matters here, not its value. The download button
			// collapses when the key is absent.
			BN_Download.Visibility =
				Project.LicenseAttributes.ContainsKey("DownloadAuthorized") ?
				Visibility.Visible : Visibility.Collapsed;
			BN_Close.Visibility = Visibility.Visible;
		}

		/// <summary>ウィンドウのサイズが変更された</summary>
		private void OnWorkspaceSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The same three sizing rules as in OnWindowStateChanged are applied here, on every
			// resize of the hooked window.
			if (MainWindow != null)
			{
				if (MainWindow?.IsFullScreenMaximize ?? false)
				{
					Width = MainWindow.ActualWidth;
					Height = MainWindow.ActualHeight;
				}
				else if (WindowState == WindowState.Maximized)
				{
					Width = Math.Max(0, MainWindow.ActualWidth - 16);
					Height = Math.Max(0, MainWindow.ActualHeight - 16);
				}
				else
				{
					Width = MainWindow.ActualWidth;
					Height = MainWindow.ActualHeight;
				}
			}
		}
	}
}
