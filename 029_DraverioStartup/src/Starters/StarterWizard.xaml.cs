namespace Draverio.Startup.Starters
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The first-run wizard: language, menu bar, editing habit, then the summary with the theme
	/// choice. Next is enabled once the page can go on; Finish on the last page raises Finished.
	/// </summary>
	public partial class StarterWizard : UserControl
	{
		private readonly LanguageSelectingPage language = new LanguageSelectingPage();
		private readonly MenuBarSettingPage menubar = new MenuBarSettingPage();
		private readonly HabitSettingPage habit = new HabitSettingPage();
		private readonly FinishPage finish = new FinishPage();
		private readonly IStarterPage[] pages;
		private int index;

		public StarterWizard()
		{
			InitializeComponent();
			this.pages = new IStarterPage[] { language, menubar, habit, finish };
			foreach (IStarterPage page in this.pages)
			{
				page.RequestNext += this.Page_RequestNext;
				if (page is INotifyPropertyChanged notify)
					notify.PropertyChanged += (sender, e) => this.UpdateButtons();
			}
			this.CB_Theme.ItemsSource = new[] { Common.Properties.Resources.ThemeSelecting_Light, Common.Properties.Resources.ThemeSelecting_Blue, Common.Properties.Resources.ThemeSelecting_Dark };
			this.CB_Theme.SelectedIndex = (int)SelectedTheme.Dark;
			this.CB_Theme.SelectionChanged += (sender, e) => this.finish.SetSelectedTheme(this.GetSelectedTheme());
			this.BT_Previous.Content = Common.Properties.Resources.WizardButton_Previous;
			this.ShowPage(0);
		}

		public event RoutedEventHandler Finished;

		public SelectedLanguage GetSelectedLanguage() => this.language.GetSelectedLanguage();
		public SelectedMenuBarStyle GetSelectedMenuBarStyle() => this.menubar.GetSelectedMenuBarStyle();
		public SelectedHabitStyle GetSelectedHabitStyle() => this.habit.GetSelectedHabitStyle();
		public SelectedTheme GetSelectedTheme() => (SelectedTheme)Math.Max(0, this.CB_Theme.SelectedIndex);

		private void ShowPage(int i)
		{
			this.index = i;
			IStarterPage page = this.pages[i];
			if (page == this.finish)
			{
				this.finish.SetSelectedLanguage(this.GetSelectedLanguage());
				this.finish.SetSelectedTheme(this.GetSelectedTheme());
				this.finish.SetSelectedMenuBarStyle(this.GetSelectedMenuBarStyle());
				this.finish.SetSelectedHabitStyle(this.GetSelectedHabitStyle());
			}
			this.CC_Page.Content = page;
			this.TB_Title.Text = page.Title;
			this.CB_Theme.Visibility = page == this.finish ? Visibility.Visible : Visibility.Collapsed;
			this.UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool last = this.index == this.pages.Length - 1;
			this.BT_Previous.IsEnabled = this.index > 0;
			this.BT_Next.Content = last ? Common.Properties.Resources.WizardButton_Finish : Common.Properties.Resources.WizardButton_Next;
			this.BT_Next.IsEnabled = this.pages[this.index].CanNext;
		}

		private void Page_RequestNext(object sender, RoutedEventArgs e)
		{
			if (sender == this.pages[this.index] && this.index < this.pages.Length - 1)
				this.ShowPage(this.index + 1);
		}

		private void BT_Previous_Click(object sender, RoutedEventArgs e)
		{
			if (this.index > 0)
				this.ShowPage(this.index - 1);
		}

		private void BT_Next_Click(object sender, RoutedEventArgs e)
		{
			if (!this.pages[this.index].CanNext)
				return;
			if (this.index < this.pages.Length - 1)
				this.ShowPage(this.index + 1);
			else
				this.Finished?.Invoke(this, new RoutedEventArgs());
		}
	}
}
