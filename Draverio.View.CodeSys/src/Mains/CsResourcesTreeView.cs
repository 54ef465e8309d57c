/*
 * Defines two dockable panels. Each is a UserControl whose layout comes from its XAML part, and
 * each reports a resource string as its dock header and no icon.
 */
using Draverio.Common.App;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UI.Windows;
using Draverio.Dock;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Mains
{
    public partial class CsResourcesTreeView : UserControl, IMDockContent
    {
        public CsResourcesTreeView()
        {
            // Loads the XAML-defined layout; this must run before any named child control is used.
            InitializeComponent();
        }

        object IMDockContent.Header =>
            Common.Properties.Resources.Window_CodeSys_Resources;
        ImageSource IMDockContent.Icon => 
            null;
    }

    public partial class CsStructTreeView : UserControl, IMDockContent
    {
        public CsStructTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Same pattern as the resources panel, but with the data type title.
        /// </summary>
        object IMDockContent.Header =>
            Common.Properties.Resources.Window_CodeSys_DataType;
        ImageSource IMDockContent.Icon =>
            null;
    }
}
