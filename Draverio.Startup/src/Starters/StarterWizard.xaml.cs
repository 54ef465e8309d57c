namespace Draverio.Startup.Starters
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The first-run wizard that the <see cref="StartupScreen"/> shows: the language, theme, menu bar
	/// and habit pages, then the summary. Finish raises Finished, and the program reads the choices
	/// through the GetSelected* methods.
	/// </summary>
	public partial class StarterWizard : UserControl
	{
		private LanguageSelectingPage languagepage;
		private ThemeSelectingPage themepage;
		private MenuBarSettingPage menubarpage;
		private HabitSettingPage habitpage;
		private FinishPage finishpage;
		private List<IStarterPage> pages;
		private int index;

		public StarterWizard()
		{
			InitializeComponent();
			this.BT_Previous.Content = Common.Properties.Resources.WizardButton_Previous;
			this.BT_Next.Content = Common.Properties.Resources.WizardButton_Next;
			this.BT_Finish.Content = Common.Properties.Resources.WizardButton_Finish;
			this.languagepage = new LanguageSelectingPage();
			this.themepage = new ThemeSelectingPage();
			this.menubarpage = new MenuBarSettingPage();
			this.habitpage = new HabitSettingPage();
			this.finishpage = new FinishPage();
			this.pages = new List<IStarterPage>() { this.languagepage, this.themepage, this.menubarpage, this.habitpage, this.finishpage };
			foreach (IStarterPage page in this.pages)
			{
				page.RequestNext += this.Page_RequestNext;
				((INotifyPropertyChanged)page).PropertyChanged += this.Page_PropertyChanged;
			}
			this.ShowPage(0);
		}

		public event RoutedEventHandler Finished;

		public SelectedLanguage GetSelectedLanguage() => this.languagepage.GetSelectedLanguage();

		public SelectedTheme GetSelectedTheme() => this.themepage.GetSelectedTheme();

		public SelectedMenuBarStyle GetSelectedMenuBarStyle() => this.menubarpage.GetSelectedMenuBarStyle();

		public SelectedHabitStyle GetSelectedHabitStyle() => this.habitpage.GetSelectedHabitStyle();

		/// <summary>
		/// Shows page i. The summary page is filled with the choices each time it is shown.
		/// </summary>
		private void ShowPage(int i)
		{
			this.index = i;
			IStarterPage page = this.pages[i];
			if (page == this.finishpage)
			{
				this.finishpage.SetSelectedLanguage(this.GetSelectedLanguage());
				this.finishpage.SetSelectedTheme(this.GetSelectedTheme());
				this.finishpage.SetSelectedMenuBarStyle(this.GetSelectedMenuBarStyle());
				this.finishpage.SetSelectedHabitStyle(this.GetSelectedHabitStyle());
			}
			this.CC_Page.Content = page;
			this.TL_Title.Text = page.Title;
			this.UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool last = this.index == this.pages.Count - 1;
			this.BT_Previous.IsEnabled = this.index > 0;
			this.BT_Next.IsEnabled = !last && this.pages[this.index].CanNext;
			this.BT_Finish.IsEnabled = last;
		}

		private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.UpdateButtons();
		}

		/// <summary>
		/// A page asks for the next page when a choice is made on it; only the shown page moves on.
		/// </summary>
		private void Page_RequestNext(object sender, RoutedEventArgs e)
		{
			if (sender == this.pages[this.index] && this.BT_Next.IsEnabled)
			{
				this.ShowPage(this.index + 1);
			}
		}

		private void BT_Previous_Click(object sender, RoutedEventArgs e)
		{
			this.ShowPage(this.index - 1);
		}

		private void BT_Next_Click(object sender, RoutedEventArgs e)
		{
			this.ShowPage(this.index + 1);
		}

		private void BT_Finish_Click(object sender, RoutedEventArgs e)
		{
			this.Finished?.Invoke(this, e);
		}
	}
}
