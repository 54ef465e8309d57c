namespace Draverio.Startup.Starters
{
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The starter page where the theme that <see cref="StarterWizard.GetSelectedTheme"/> returns
	/// is picked.
	/// </summary>
	public partial class ThemeSelectingPage : UserControl, IStarterPage, INotifyPropertyChanged
	{
		public ThemeSelectingPage()
		{
			InitializeComponent();
		}

		public string Title => Common.Properties.Resources.ThemeSelecting_Title;

		public bool CanNext => this.UI_Light.IsSelected || this.UI_Blue.IsSelected || this.UI_Dark.IsSelected;

		public SelectedTheme GetSelectedTheme()
		{
			if (this.UI_Light.IsSelected) return SelectedTheme.Light;
			if (this.UI_Blue.IsSelected) return SelectedTheme.Blue;
			// Dark when nothing is selected, as the program's own default.
			return SelectedTheme.Dark;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event RoutedEventHandler RequestNext;

		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// The three items act as one exclusive group: selecting one clears the others, whose
		/// handlers see false and return.
		/// </summary>
		private void UI_Theme_IsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(e.NewValue is bool check)) return;
			if (!check) return;
			foreach (ThemeItem item in new[] { this.UI_Light, this.UI_Blue, this.UI_Dark })
			{
				if (item != sender) item.IsSelected = false;
			}
			this.IvProp("CanNext");
			this.RequestNext?.Invoke(this, new RoutedEventArgs());
		}
	}
}
