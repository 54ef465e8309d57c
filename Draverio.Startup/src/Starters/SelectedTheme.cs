namespace Draverio.Startup.Starters
{
	/// <summary>The theme picked on the first-run theme page, by its English name.</summary>
	public enum SelectedTheme
	{
		Light,
		Blue,
		Dark,
	}
}
