/*
 * Builds the file popup: a left area whose clicks are passed on as LeftClick, and a right list of
 * recent-file buttons. Each time the popup becomes visible, the right list is rebuilt from
 * Common.App.MC.Recents. Clicking one of those buttons raises RecentOpened with that button's
 * file.
 */
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// FilePopup.xaml の相互作用ロジック
	/// </summary>
	public partial class FilePopup : UserControl
	{
		/// <summary>
		/// Recent-file buttons in display order; kept in step with the children of SP_Recents.
		/// </summary>
		private List<FilePopupRight> items;

		public FilePopup()
		{
			this.items = new List<FilePopupRight>();

			this.InitializeComponent();
		}


		/// <summary>
		/// Reuses the existing buttons and only adds or removes buttons at the end, so the count
		/// matches Recents. Files are then assigned by index: with 3 buttons and 5 recents, 2
		/// buttons are added and buttons 0 to 4 get recents 0 to 4.
		/// </summary>
		protected void UpdateRight()
		{
			while (this.items.Count() < Common.App.MC.Recents.Count())
			{
				var f = new FilePopupRight();
				f.Click += this.OnRightClick;
				this.items.Add(f);
				this.SP_Recents.Children.Add(f);
			}
			while (this.items.Count() > Common.App.MC.Recents.Count())
			{
				var f = this.items.LastOrDefault();
				// Unhooks the handler so a removed button no longer raises RecentOpened.
				f.Click -= this.OnRightClick;
				this.items.Remove(f);
				this.SP_Recents.Children.Remove(f);
			}
			for (int i = 0; i < this.items.Count(); ++i)
			{
				FilePopupRight f = this.items[i];
				Common.Files.DatedFile df = Common.App.MC.Recents[i];
				f.File = df;
			}
			return;
		}


		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == IsVisibleProperty)
			{
				// Refreshes only on the change from hidden to shown, so the list reflects Recents
				// as they are when the popup opens.
				if (!(bool)e.OldValue && (bool)e.NewValue)
				{
					this.UpdateRight();
				}
			}
		}


		#region 左側操作

		public event RoutedEventHandler LeftClick;


		private void OnLeftClick(object sender, RoutedEventArgs e)
		{
			// Re-raises the click with the popup as sender.
			this.LeftClick?.Invoke(this, e);
		}

		#endregion
		#region 右側操作

		public event RecentFileEventHandler RecentOpened;


		private void OnRightClick(object sender, RoutedEventArgs e)
		{
			if (!(sender is FilePopupRight)) { return; }
			FilePopupRight c = (FilePopupRight)sender;
			// A button with no file raises nothing.
			if (c.File == null)
			{
				return;
			}
			this.RecentOpened?.Invoke(this, new RecentFileEventArgs(c.File));
			return;
		}

		#endregion
	}
}
