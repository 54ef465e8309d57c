/*
 * Lets the user pick one of two menu bar styles from two picture cards, UI_Mordern and UI_Classic.
 * Selecting one card clears the other, notifies that CanNext may have changed, and raises
 * RequestNext. The demo pictures live in static fields shared by every instance. The public ToDLC
 * switches them once to an alternative image folder. Because the constructor copies the statics
 * onto the cards, ToDLC must run before a page is created for that page to show the alternative
 * pictures.
 */
namespace Draverio.Startup.Starters
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
	using Draverio.Common;

	/// <summary>
	/// MenuBarSettingPage.xaml 的交互逻辑
	/// </summary>
	public partial class MenuBarSettingPage : UserControl, IStarterPage, INotifyPropertyChanged
    {
		/// <summary>
		/// These initial images are not frozen here, unlike the replacements that ToDLC creates.
		/// </summary>
		public static ImageSource Image_MenuBar_Modern = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images/MenuBar_Modern.PNG"));
		public static ImageSource Image_MenuBar_Classic = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images/MenuBar_Classic.PNG"));
		private static bool Already_In_DLC = false;

		/// <summary>
		/// Public and guarded by a flag, so repeated calls after the first do nothing. Pages
		/// already constructed keep the images they copied earlier.
		/// </summary>
		public static void ToDLC()
		{
			if (Already_In_DLC)
				return;
			Already_In_DLC = true;
			Image_MenuBar_Modern = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images_DLC/MenuBar_Modern.PNG"));
			Image_MenuBar_Classic = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images_DLC/MenuBar_Classic.PNG"));
			Image_MenuBar_Modern.Freeze();
			Image_MenuBar_Classic.Freeze();
		}

		public MenuBarSettingPage()
        {
            InitializeComponent();
			this.UI_Mordern.DemoImage = Image_MenuBar_Modern;
			this.UI_Classic.DemoImage = Image_MenuBar_Classic;
        }

		public string Title => Common.Properties.Resources.MenuBarSelecting_Title;

		/// <summary>
		/// Becomes true once either card is selected. The selection handlers raise this property's
		/// change notification.
		/// </summary>
		public bool CanNext
		{
			get
			{
				if (this.UI_Mordern.IsSelected) return true;
				if (this.UI_Classic.IsSelected) return true;
				return false;
			}
		}

		/// <summary>
		/// With nothing selected this returns Mordern, so the result is never undefined even while
		/// CanNext is false.
		/// </summary>
		public SelectedMenuBarStyle GetSelectedMenuBarStyle()
		{
			if (this.UI_Mordern.IsSelected) return SelectedMenuBarStyle.Mordern;
			if (this.UI_Classic.IsSelected) return SelectedMenuBarStyle.Classic;
			return SelectedMenuBarStyle.Mordern;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event RoutedEventHandler RequestNext;

		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		private void UI_Mordern_IsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only a change to true does anything. Setting the other card to false re-enters its
			// handler, which stops at this check, so the two handlers cannot recurse.
			if (!(e.NewValue is bool check)) return;
			if (!check) return;
			this.UI_Classic.IsSelected = false;
			this.IvProp("CanNext");
			this.RequestNext?.Invoke(this, new RoutedEventArgs());
		}

		private void UI_Classic_IsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(e.NewValue is bool check)) return;
			if (!check) return;
			this.UI_Mordern.IsSelected = false;
			this.IvProp("CanNext");
			this.RequestNext?.Invoke(this, new RoutedEventArgs());
		}
	}
}
