namespace Draverio.Startup.Starters
{
	/// <summary>
	/// The menu bar style picked on the first-run menu bar page: the modern tabbed bar or the
	/// classic menu. The program's App names the same two choices ExTab and Traditional.
	/// </summary>
	public enum SelectedMenuBarStyle
	{
		Mordern,
		Classic,

		ExTab = Mordern,
		Traditional = Classic,
	}
}
