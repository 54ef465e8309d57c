/*
 * Code-behind for a dockable panel that only builds its XAML content. To the dock host it reports
 * a localized data-type title and no icon.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.UI.TreeViews;
using Draverio.Dock;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Mains {
	/// <summary>
	/// CsStructTreeView.xaml に対する相互作用ロジック
	/// </summary>
	public partial class CsStructTreeView : UserControl, IMDockContent {
		public CsStructTreeView() {
			InitializeComponent();
		}

		object IMDockContent.Header => Draverio.Common.Properties.Resources.Window_CodeSys_DataType;

		ImageSource IMDockContent.Icon => null;
	}
}
