/*
 * Builds a read-only summary of the startup choices. Each Set method turns one selection into a
 * localized label followed by its value, and writes that line into its own TextBlock. The page
 * does not read the other pages itself, so a caller must pass every selection in before the page
 * is shown. Any TextBlock that is not set keeps whatever the XAML gave it. CanNext is fixed at
 * true, so this page never blocks moving on.
 */
namespace Draverio.Startup.Starters
{
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
	using Draverio.Common;

	/// <summary>
	/// FinishPage.xaml 的交互逻辑
	/// </summary>
	public partial class FinishPage : UserControl, IStarterPage, INotifyPropertyChanged
    {
        public FinishPage()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Read from the shared resources each time it is requested, not cached.
		/// </summary>
		public string Title => Common.Properties.Resources.ResultSelecting_Title;

		public bool CanNext { get => true; }

		public void SetSelectedLanguage(SelectedLanguage lang)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Common.Properties.Resources.ResultSelecting_Language);
			// The label is appended before the switch, so an enum value with no matching case
			// leaves the TextBlock showing only the label.
			switch (lang)
			{
				case SelectedLanguage.Chinese:
					// Language names are literal strings, not resources, so they read the same
					// whichever language is active.
					builder.Append("简体中文");
					break;
				case SelectedLanguage.English:
					builder.Append("English");
					break;
				case SelectedLanguage.Russian:
					builder.Append("Russian");
					break;
				case SelectedLanguage.Turkey:
					builder.Append("Turkey");
					break;
			}
			this.TB_Langauge.Text = builder.ToString();
		}
		public void SetSelectedTheme(SelectedTheme theme)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Common.Properties.Resources.ResultSelecting_Theme);
			// Unlike the language names, theme names come from resources and so follow the active
			// culture.
			switch (theme)
			{
				case SelectedTheme.Light:
					builder.Append(Common.Properties.Resources.ThemeSelecting_Light);
					break;
				case SelectedTheme.Blue:
					builder.Append(Common.Properties.Resources.ThemeSelecting_Blue);
					break;
				case SelectedTheme.Dark:
					builder.Append(Common.Properties.Resources.ThemeSelecting_Dark);
					break;
			}
			this.TB_Theme.Text = builder.ToString();
		}
		public void SetSelectedMenuBarStyle(SelectedMenuBarStyle style)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Common.Properties.Resources.ResultSelecting_MenuBar);
			// Same pattern as the theme line: resource label plus resource value, or the label
			// alone for an unmatched style.
			switch (style)
			{
				case SelectedMenuBarStyle.Mordern:
					builder.Append(Common.Properties.Resources.MenuBarSelecting_Modern);
					break;
				case SelectedMenuBarStyle.Classic:
					builder.Append(Common.Properties.Resources.MenuBarSelecting_Classic);
					break;
			}
			this.TB_MenuBar.Text = builder.ToString();
		}
		public void SetSelectedHabitStyle(SelectedHabitStyle style)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Common.Properties.Resources.ResultSelecting_Habit);
			switch (style)
			{
				case SelectedHabitStyle.NewApp:
					builder.Append(Common.Properties.Resources.HabitSelecting_NewApp);
					break;
				case SelectedHabitStyle.OldApp:
					builder.Append(Common.Properties.Resources.HabitSelecting_OldApp);
					break;
			}
			this.TB_Habit.Text = builder.ToString();
		}

		/// <summary>
		/// Nothing in this page raises PropertyChanged or RequestNext, because CanNext never
		/// changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		public event RoutedEventHandler RequestNext;

		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
