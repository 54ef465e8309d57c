namespace Draverio.Startup.Starters
{
	/// <summary>
	/// The editing habit picked on the first-run habit page: the new item editing or the old
	/// unit editing. The program's App names the old habit Elder.
	/// </summary>
	public enum SelectedHabitStyle
	{
		NewApp,
		OldApp,

		Elder = OldApp,
	}
}
