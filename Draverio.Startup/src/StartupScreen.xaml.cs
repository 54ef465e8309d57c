namespace Draverio.Startup
{
	using Draverio.Startup.Starters;
	using System.Windows;
	using System.Windows.Threading;

	/// <summary>
	/// The splash window that the program shows on its own thread while it starts: the
	/// <see cref="StartupView"/>, and on the first run the <see cref="StarterWizard"/> in its place.
	/// </summary>
	public partial class StartupScreen : Window
	{
		private DispatcherFrame starter;

		public StartupScreen()
		{
			InitializeComponent();
		}

		public StartupView View => this.UI_View;

		public StarterWizard Wizard => this.UI_Wizard;

		/// <summary>
		/// Shows the wizard in place of the view, and holds the calling thread (the program's
		/// start, which closes this screen once its main window shows) until <see cref="EndStarter"/>.
		/// The caller's dispatcher keeps running meanwhile.
		/// </summary>
		public void BeginStarter()
		{
			this.starter = new DispatcherFrame();
			this.Dispatcher.Invoke(() =>
			{
				this.UI_View.Visibility = Visibility.Collapsed;
				this.UI_Wizard.Visibility = Visibility.Visible;
			});
			Dispatcher.PushFrame(this.starter);
		}

		/// <summary>
		/// Called on this window's thread when the wizard finishes: shows the view again and lets
		/// the thread held in <see cref="BeginStarter"/> go on.
		/// </summary>
		public void EndStarter()
		{
			this.UI_Wizard.Visibility = Visibility.Collapsed;
			this.UI_View.Visibility = Visibility.Visible;
			if (this.starter != null)
			{
				this.starter.Continue = false;
			}
		}
	}
}
