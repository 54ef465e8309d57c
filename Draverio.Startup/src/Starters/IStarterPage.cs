namespace Draverio.Startup.Starters
{
	using System.Windows;

	/// <summary>
	/// A page of the first-run <see cref="StarterWizard"/>. The wizard shows Title above the page,
	/// lets the user go on while CanNext is true, and moves to the next page on RequestNext.
	/// </summary>
	public interface IStarterPage
	{
		string Title { get; }

		bool CanNext { get; }

		event RoutedEventHandler RequestNext;
	}
}
