using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// A button of the main window's top line bar: one of the bar's commands (its icon), or, without
	/// a command, the bar's setting button. ID is its place in the bar, which the Alt key labels show.
	/// </summary>
	public class MainWindowToplineButton : Button
	{
		public MainWindowToplineButton()
		{
			this.Focusable = false;
			this.ReloadIcon();
		}

		public int ID { get; set; }

		protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == CommandProperty) { this.ReloadIcon(); }
		}

		/// <summary>
		/// The command's icon, or the setting icon of the current theme.
		/// </summary>
		public void ReloadIcon()
		{
			ImageSource icon;
			if (this.Command is IMCommand cmd)
			{
				icon = cmd.GetIcon();
				this.ToolTip = cmd.LangText?.ToString();
			}
			else
			{
				var dark = MUITheme.Now?.IsBackgroundDark ?? false;
				var image = new BitmapImage(new Uri(dark
					? "pack://application:,,,/Draverio.View;component/Images/Toplines/Dark/Setting.png"
					: "pack://application:,,,/Draverio.View;component/Images/Toplines/Setting.png"));
				image.Freeze();
				icon = image;
			}
			this.Content = new Image() { Source = icon, Width = 16, Height = 16 };
		}
	}

	/// <summary>
	/// The menu of the top line bar's setting button: the bar's commands.
	/// </summary>
	public class MainWindowToplineContextMenu : ContextMenu
	{
		private readonly MainWindowToplineBar bar;

		public MainWindowToplineContextMenu(MainWindowToplineBar _bar)
		{
			this.bar = _bar;
		}

		public void Show(System.Windows.UIElement target)
		{
			this.Items.Clear();
			foreach (var cmd in this.bar.Children)
			{
				this.Items.Add(new MenuItem() { Command = cmd, Header = (cmd as IMCommand)?.LangText?.ToString() });
			}
			this.PlacementTarget = target;
			this.IsOpen = true;
		}
	}
}
