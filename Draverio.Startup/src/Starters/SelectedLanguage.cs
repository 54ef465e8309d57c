namespace Draverio.Startup.Starters
{
	/// <summary>
	/// The language picked on the first-run language page. The order is that of the program's
	/// language index (App.LS.Lang), and the page lists one choice per member in this order.
	/// </summary>
	public enum SelectedLanguage
	{
		English,
		Chinese,
		Russian,
		Turkey,
	}
}
