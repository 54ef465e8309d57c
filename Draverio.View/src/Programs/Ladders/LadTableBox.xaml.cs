/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// LadTableBox.xaml 的交互逻辑
	/// </summary>
	public partial class LadTableBox : UserControl
	{
		public LadTableBox()
		{
			InitializeComponent();
		}
	}
}
