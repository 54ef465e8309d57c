/*
 * Code-behind for a tooltip user control; the constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.Commands
{
	/// <summary>
	/// MUICommandToolTip.xaml の相互作用ロジック
	/// </summary>
	public partial class MUICommandToolTip : UserControl
	{
		public MUICommandToolTip()
		{
			InitializeComponent();
		}
	}
}
