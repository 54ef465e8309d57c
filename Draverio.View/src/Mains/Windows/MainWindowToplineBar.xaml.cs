/*
 * Command bar in the title line. It shows one MainWindowToplineButton per command in Children, and
 * the setting button opens a context menu. GetButtonList maps typed hex key text to buttons, and
 * ApplyConfig loads light or dark border images and reloads every icon. The buttons in SP_Icons
 * are kept in step with Children by index, and each button's ID is its index.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// MainWindowToplineBar.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindowToplineBar : UserControl
	{
		/// <summary>
		/// Created once in the constructor with this bar as its owner and reused for every
		/// ShowContextMenu call.
		/// </summary>
		private MainWindowToplineContextMenu ctxmenu;

		public MainWindowToplineBar()
		{
			this.InitializeComponent();
			// Set after InitializeComponent so that the change hook finds SP_Icons and subscribes
			// to the collection.
			this.Children = new ObservableCollection<ICommand>();
			this.ctxmenu = new MainWindowToplineContextMenu(this);
		}

		#region DependencyProperty: Children

		/// <summary>
		/// 子要素を取得する
		/// </summary>
		public ObservableCollection<ICommand> Children
		{
			get { return (ObservableCollection<ICommand>)GetValue(ChildrenProperty); }
			private set { SetValue(ChildrenProperty, value); }
		}

		public static readonly DependencyProperty ChildrenProperty =
			DependencyProperty.Register(
				nameof(Children),
				typeof(ObservableCollection<ICommand>),
				ownerType: typeof(MainWindowToplineBar),
				new PropertyMetadata(
					null,
					OnPropertyChanged_Children
				)
			);

		private static void OnPropertyChanged_Children(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is MainWindowToplineBar me)) { return; }
			me.OnChildrenChanged(e);
		}

		protected virtual void OnChildrenChanged(DependencyPropertyChangedEventArgs e)
		{
			// Moves the CollectionChanged subscription from the old collection to the new one, so
			// edits to the current list rebuild the buttons.
			if (e.OldValue is ObservableCollection<ICommand> c1)
			{
				c1.CollectionChanged -= this.OnChildrenCollectionChanged;
			}
			if (e.NewValue is ObservableCollection<ICommand> c2)
			{
				c2.CollectionChanged += this.OnChildrenCollectionChanged;
			}
			this.UpdateChildren();
		}


		private void OnChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.UpdateChildren();
		}


		/// <summary>
		/// Adds or removes buttons only at the end, then reassigns every ID and Command by index.
		/// Does nothing until both Children and SP_Icons exist.
		/// </summary>
		public void UpdateChildren()
		{
			if (this.Children == null) { return; }
			if (this.SP_Icons == null) { return; }
			while (this.SP_Icons.Children.Count < this.Children.Count)
			{
				this.SP_Icons.Children.Add(new MainWindowToplineButton());
			}
			while (this.SP_Icons.Children.Count > this.Children.Count)
			{
				this.SP_Icons.Children.RemoveAt(this.SP_Icons.Children.Count - 1);
			}
			for (int i = 0; i < this.Children.Count; ++i)
			{
				ICommand cmd = this.Children[i];
				MainWindowToplineButton btn = (MainWindowToplineButton)this.SP_Icons.Children[i];
				btn.ID = i;
				btn.Command = cmd;
			}
			return;
		}

		#endregion


		public void ShowContextMenu()
		{
			this.ctxmenu.Show(this.BN_Setting);
		}

		private void BN_Setting_Click(object sender, RoutedEventArgs e)
		{
			this.ShowContextMenu();
		}

		/// <summary>
		/// Null for an id below zero or past the last button.
		/// </summary>
		public MainWindowToplineButton GetButton(int id)
		{
			if (id < 0) { return null; }
			if (id >= this.SP_Icons.Children.Count) { return null; }
			return this.SP_Icons.Children[id] as MainWindowToplineButton;
		}

		/// <summary>
		/// Maps hex key text to buttons. One digit 1 to 9 selects button 0 to 8. "0" selects up to
		/// 16 buttons from 9 to 24, and a to f select groups of 16: "a" gives 25 to 40, "b" gives
		/// 41 to 56. With two or more digits, a leading 0 adds 9 ("0f" is 15, giving button 24),
		/// and values from 0xa0 up subtract 135 ("a0" is 160, giving 25). Other values are used as
		/// they are. Text that is not hex gives an empty list.
		/// </summary>
		public IList<MainWindowToplineButton> GetButtonList(string keyinputted)
		{
			var ret = new List<MainWindowToplineButton>();
			int id = 0;
			if (!int.TryParse(keyinputted, NumberStyles.HexNumber, null, out id))
			{
				return ret;
			}
			if (keyinputted.Length == 1)
			{
				if (id == 0)
				{
					for (int i = 9; i < 9 + 16; ++i)
					{
						var btn = this.GetButton(i);
						// Stops at the first missing button, so a short bar returns only a partial
						// group.
						if (btn == null) { break; }
						ret.Add(btn);
					}
				}
				else if (10 <= id && id <= 15)
				{
					for (int i = 9 + 16 + (id - 10) * 16; i < 9 + 16 + (id - 10) * 16 + 16; ++i)
					{
						var btn = this.GetButton(i);
						if (btn == null) { break; }
						ret.Add(btn);
					}
				}
				else
				{
					var btn = this.GetButton(id - 1);
					if (btn != null)
					{
						ret.Add(btn);
					}
				}
			}
			else
			{
				if (keyinputted.StartsWith("0"))
				{
					id += 9;
				}
				else if (id >= 0xa0)
				{
					id += -135;
				}
				var btn = this.GetButton(id);
				if (btn != null)
				{
					ret.Add(btn);
				}
			}
			return ret;
		}


		public void ApplyConfig()
		{
			// Uses the light images when there is no current theme.
			if (MUITheme.Now?.IsBackgroundDark ?? false)
			{
				var left = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/Dark/BorderLeft.png"));
				// Each image is frozen before use, which makes it read-only.
				left.Freeze();
				this.IM_Left.Source = left;
				var right = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/Dark/BorderRight.png"));
				right.Freeze();
				this.IM_Right.Source = right;
				var inner = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/Dark/BorderInner.png"));
				inner.Freeze();
				this.IM_Inner.Source = inner;
			}
			else
			{
				var left = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/BorderLeft.png"));
				left.Freeze();
				this.IM_Left.Source = left;
				var right = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/BorderRight.png"));
				right.Freeze();
				this.IM_Right.Source = right;
				var inner = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Toplines/BorderInner.png"));
				inner.Freeze();
				this.IM_Inner.Source = inner;
			}

			// Reloads the setting button's icon and every command button's icon so they match the
			// new theme.
			this.BN_Setting.ReloadIcon();
			foreach (MainWindowToplineButton c in this.SP_Icons.Children)
			{
				c.ReloadIcon();
			}
			return;
		}
	}
}
