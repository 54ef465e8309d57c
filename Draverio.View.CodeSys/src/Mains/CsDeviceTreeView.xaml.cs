/*
 * Shows a CODESYS project as a tree that is rebuilt from scratch whenever Project changes. Reset
 * clears the tree core, adds one node for the project, then walks each top-level directory
 * depth-first so that every branch hangs under the project node. ApplyConfig takes its font and
 * brushes from CsTreeViewConfig, and NoticeThemeChanged refreshes the icons.
 */
namespace Draverio.View.CodeSys.Mains
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.CodeSys.Directories;
    using Draverio.Common.UI.TreeViews;
    using Draverio.Dock;

    /// <summary>
    /// The device panel: the project, then its directory tree (device, PLC logic, application,
    /// library manager, global variable lists, POUs, tasks), each node a CsManagedTreeItem over the
    /// directory entry's data. The main window docks it and resets it after a project is
    /// imported.
    /// </summary>
    public partial class CsDeviceTreeView : UserControl, IMDockContent
    {
        public CsDeviceTreeView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// WPF calls the callback only when the value really changes, so assigning the same project
        /// again does not rebuild; call Reset directly for that.
        /// </summary>
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(ICodeSysProject), typeof(CsDeviceTreeView), new PropertyMetadata(null, OnPropertyChanged_Project));

        public ICodeSysProject Project
        {
            get { return (ICodeSysProject)this.GetValue(ProjectProperty); }
            set { this.SetValue(ProjectProperty, value); }
        }

        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsDeviceTreeView _this)
                _this.Reset();
        }

        public void Reset()
        {
            var core = this.UI_Tree.Core;
            // The tree stays frozen for the whole clear-and-add pass and is released only after
            // the last node.
            this.UI_Tree.IsFreeze = true;
            core.Clear();
            // A null project leaves the tree empty.
            if (this.Project != null)
            {
                MTreeCore root = core.Add(new CsManagedTreeItem() { Data = this.Project });
                // Directories that have a parent are skipped here and reached instead through
                // Add's recursion from their root.
                foreach (ICsDirectoryHandle dir in this.Project.Directories)
                    if (dir.Parent == null)
                        this.Add(root, dir);
            }
            this.UI_Tree.IsFreeze = false;
        }

        /// <summary>
        /// Children are added in index order 0 to Count-1, and each node holds the directory's
        /// Data, not the handle.
        /// </summary>
        private void Add(MTreeCore parent, ICsDirectoryHandle dir)
        {
            MTreeCore tree = parent.Add(new CsManagedTreeItem() { Data = dir.Data });
            for (int i = 0; i < dir.Count; i++)
                this.Add(tree, dir[i]);
        }

        public void ApplyConfig()
        {
            CsTreeViewConfig.Apply(this.UI_Tree);
        }

        public void NoticeThemeChanged()
        {
            this.UI_Tree.InvalidateRouteIcons();
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_CodeSys_Device;

        ImageSource IMDockContent.Icon => null;
    }
}
