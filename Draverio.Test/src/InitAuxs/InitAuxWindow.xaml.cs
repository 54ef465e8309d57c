using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.InitAuxs
{
	/// <summary>
	/// The window the program's "initialize auxiliaries" command opens (MainCommander:
	/// <c>mw.DialogEnter(new InitAuxWindow())</c>). The command is its only trace, so it is the plainest
	/// dialog: its title and a button that closes it.
	/// </summary>
	public partial class InitAuxWindow : UserControl, Common.Dialogs.IDialog
	{
		public InitAuxWindow()
		{
			InitializeComponent();
		}

		public object Title { get => "初始化辅助继电器"; }
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void BN_Close_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
	}
}
