namespace Draverio.Startup.Starters
{
	using System.Windows;

	/// <summary>
	/// A page of the first-run wizard. RequestNext asks the wizard to move on at once.
	/// </summary>
	public interface IStarterPage
	{
		string Title { get; }
		bool CanNext { get; }
		event RoutedEventHandler RequestNext;
	}

	public enum SelectedLanguage
	{
		English = 0,
		Chinese = 1,
		Russian = 2,
		Turkey = 3,
	}

	public enum SelectedTheme
	{
		Light,
		Blue,
		Dark,
	}

	public enum SelectedMenuBarStyle
	{
		Mordern,
		Classic,
		ExTab = Mordern,
		Traditional = Classic,
	}

	public enum SelectedHabitStyle
	{
		NewApp,
		OldApp,
		Elder = OldApp,
	}
}
