namespace Draverio.View.CodeSys.Mains
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.CodeSys.Views;
    using Draverio.Common.UI.TreeViews;
    using Draverio.Dock;

    /// <summary>
    /// The POU panel: the project's POUs under their folders (IPou.Folders), each a PousTreeItem
    /// that opens its POU on a double click. The main window docks it and asks it for the
    /// selected node and that node's folder path.
    /// </summary>
    public partial class PousTreeView : UserControl, IMDockContent
    {
        public PousTreeView()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(ICodeSysProject), typeof(PousTreeView), new PropertyMetadata(null, OnPropertyChanged_Project));

        public ICodeSysProject Project
        {
            get { return (ICodeSysProject)this.GetValue(ProjectProperty); }
            set { this.SetValue(ProjectProperty, value); }
        }

        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PousTreeView _this)
                _this.OnProjectChanged(e);
        }

        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ICodeSysProject _oldpro)
                _oldpro.PousChanged -= this.OnPousChanged;
            if (e.NewValue is ICodeSysProject _newpro)
                _newpro.PousChanged += this.OnPousChanged;
            this.Reset();
        }

        /// <summary>
        /// Rebuilds the tree: one folder node per folder name on each POU's path, shared by the
        /// POUs of the same path, then the POU itself.
        /// </summary>
        public void Reset()
        {
            var core = this.UI_Tree.Core;
            this.UI_Tree.IsFreeze = true;
            core.Clear();
            if (this.Project != null)
            {
                foreach (IPou pou in this.Project.Pous)
                {
                    MTreeCore parent = core;
                    foreach (string folder in pou.Folders ?? new string[0])
                    {
                        MTreeCore next = parent.Children.FirstOrDefault(_tree => _tree.Data is IPousTreeItem _item
                            && _item.E == Enum_PousTreeItem.Folder && Equals(_item.Data, folder));
                        parent = next ?? parent.Add(new PousTreeItem(Enum_PousTreeItem.Folder, folder));
                    }
                    parent.Add(new PousTreeItem(GetKind(pou), pou));
                }
            }
            this.UI_Tree.IsFreeze = false;
        }

        private static Enum_PousTreeItem GetKind(IPou pou)
        {
            switch (pou.ProgStyle)
            {
                case Enum_PouProgStyle.IL: return Enum_PousTreeItem.IL;
                case Enum_PouProgStyle.LD: return Enum_PousTreeItem.LD;
                case Enum_PouProgStyle.FBD: return Enum_PousTreeItem.FBD;
                case Enum_PouProgStyle.SFC: return Enum_PousTreeItem.SFC;
                case Enum_PouProgStyle.CFC: return Enum_PousTreeItem.CFC;
                default: return Enum_PousTreeItem.ST;
            }
        }

        public IPousTreeItem GetSelectedItem()
        {
            return this.UI_Tree.SelectedItem?.Data as IPousTreeItem;
        }

        /// <summary>
        /// The names of the folders that hold the node (the node itself when it is a folder), from
        /// the outermost in.
        /// </summary>
        public IList<string> GetFolders(IPousTreeItem treeitem)
        {
            var folders = new List<string>();
            for (IPousTreeItem item = treeitem; item != null; item = item.Parent)
                if (item.E == Enum_PousTreeItem.Folder)
                    folders.Insert(0, item.Data?.ToString());
            return folders;
        }

        public void ApplyConfig()
        {
            CsTreeViewConfig.Apply(this.UI_Tree);
        }

        public void NoticeThemeChanged()
        {
            this.UI_Tree.InvalidateRouteIcons();
        }

        private void OnPousChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Reset();
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_CodeSys_Pous;

        ImageSource IMDockContent.Icon => null;
    }
}
