/*
 * Lets the user pick one of two working styles from two picture cards, UI_OldApp and UI_NewApp.
 * Each card's IsSelectedChanged handler clears the other card when it turns on, which keeps at
 * most one card selected. It then announces that CanNext may have changed and raises RequestNext.
 * The demo pictures are static and shared by every instance, and the constructor copies them onto
 * the cards.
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
	/// HabitSettingPage.xaml 的交互逻辑
	/// </summary>
	public partial class HabitSettingPage : UserControl, IStarterPage, INotifyPropertyChanged
    {
		/// <summary>
		/// Freezing in the static constructor makes these images read-only and shareable across
		/// threads and across every page instance.
		/// </summary>
		public static ImageSource Image_UnitEdit = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images/UnitEdit.PNG"));
		public static ImageSource Image_ItemEdit = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images/ItemEdit.PNG"));
		private static bool Already_In_DLC = false;

		static HabitSettingPage()
		{
			Image_UnitEdit.Freeze();
			Image_ItemEdit.Freeze();
		}
		/// <summary>
		/// The flag makes the swap happen at most once. Only pages constructed after the swap show
		/// the replacement images, because the constructor copies the statics and existing cards
		/// keep their old references.
		/// </summary>
		private static void ToDLC()
		{
			if(Already_In_DLC) return;
			Already_In_DLC = true;
			Image_UnitEdit = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images_DLC/UnitEdit.PNG"));
			Image_ItemEdit = new BitmapImage(new Uri($"pack://application:,,,/Draverio.Startup;component/Resources/Images_DLC/ItemEdit.PNG"));
			Image_UnitEdit.Freeze();
			Image_ItemEdit.Freeze();
		}
		public HabitSettingPage()
        {
            InitializeComponent();
			UI_OldApp.DemoImage = Image_UnitEdit;
			UI_NewApp.DemoImage = Image_ItemEdit;
		}

		public string Title => Common.Properties.Resources.HabitSelecting_Title;

		/// <summary>
		/// True as soon as either card is selected. The handlers raise the notification for this
		/// property so bound navigation controls can re-query it.
		/// </summary>
		public bool CanNext
		{
			get
			{
				if (this.UI_OldApp.IsSelected) return true;
				if (this.UI_NewApp.IsSelected) return true;
				return false;
			}
		}

		/// <summary>
		/// With nothing selected this falls back to NewApp, so callers get a value even when
		/// CanNext is false.
		/// </summary>
		public SelectedHabitStyle GetSelectedHabitStyle()
		{
			if (this.UI_OldApp.IsSelected) return SelectedHabitStyle.OldApp;
			if (this.UI_NewApp.IsSelected) return SelectedHabitStyle.NewApp;
			return SelectedHabitStyle.NewApp;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event RoutedEventHandler RequestNext;

		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		private void UI_OldApp_IsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Deselection events and non-bool values are ignored. Clearing the other card below
			// fires its handler with false, which therefore returns at once instead of looping.
			if (!(e.NewValue is bool check)) return;
			if (!check) return;
			this.UI_NewApp.IsSelected = false;
			this.IvProp("CanNext");
			this.RequestNext?.Invoke(this, new RoutedEventArgs());
		}

		private void UI_NewApp_IsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(e.NewValue is bool check)) return;
			if (!check) return;
			this.UI_OldApp.IsSelected = false;
			this.IvProp("CanNext");
			this.RequestNext?.Invoke(this, new RoutedEventArgs());
		}
	}
}
