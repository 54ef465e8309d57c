/*
 * View that lists a library manager's libraries, with their dependency chains, in a tree-shaped
 * data grid and tracks the selected library. Setting LibraryManager rebuilds LibraryList.
 * Selecting a row in the grid sets Library from that row, and each change of Library clears the
 * detail tree's first node. LibraryList and Library have protected setters, so outside code only
 * supplies the manager.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.TreeViews;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// CsLibraryManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class CsLibraryManagerView : UserControl, ICsLibraryManagerView
    {
        public CsLibraryManagerView()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty LibraryManagerProperty = DependencyProperty.Register(
            "LibraryManager",
            typeof(ICsLibraryManager),
            typeof(CsLibraryManagerView),
            new PropertyMetadata(
                null,
                OnPropertyChanged_LibraryManager));
        public ICsLibraryManager LibraryManager
        {
            get => (ICsLibraryManager)GetValue(LibraryManagerProperty);
            set => SetValue(LibraryManagerProperty, value);
        }
        static void OnPropertyChanged_LibraryManager(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView t)
                t.OnLibraryManagerChanged(e);
        }
        protected virtual void OnLibraryManagerChanged(
            DependencyPropertyChangedEventArgs e)
        {
            ResetLibraryList();
        }

        /// <summary>
        /// Until a manager is set, LibraryList is the metadata's single empty List, shared by every
        /// instance.
        /// </summary>
        public static readonly DependencyProperty LibraryListProperty = DependencyProperty.Register(
            "LibraryList",
            typeof(IList),
            typeof(CsLibraryManagerView),
            new PropertyMetadata(
                new List<object>(),
                OnPropertyChanged_LibraryList));
        public IList LibraryList
        {
            get => (IList)GetValue(LibraryListProperty);
            protected set => SetValue(LibraryListProperty, value);
        }
        static void OnPropertyChanged_LibraryList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView t)
                t.OnLibraryListChanged(e);
        }
        protected virtual void OnLibraryListChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }


        public static readonly DependencyProperty LibraryProperty = DependencyProperty.Register(
            "Library",
            typeof(ICsCompiledLibrary),
            typeof(CsLibraryManagerView),
            new PropertyMetadata(
                null,
                OnPropertyChanged_Library));
        public ICsCompiledLibrary Library
        {
            get => (ICsCompiledLibrary)GetValue(LibraryProperty);
            protected set => SetValue(LibraryProperty, value);
        }
        static void OnPropertyChanged_Library(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView t)
                t.OnLibraryChanged(e);
        }
        protected virtual void OnLibraryChanged(
            DependencyPropertyChangedEventArgs e)
        {
            ResetLibraryTree();
        }

        public void ResetLibraryList()
        {
            // The root node wraps the manager itself. With no manager, its data is null and the
            // list holds only that root.
            CsLibraryTreeItem data = new CsLibraryTreeItem();
            data.Data = LibraryManager;
            MTreeCore tree = new MTreeCore(null) { Data = data };
            if(LibraryManager != null)
            {
                // Example: libraries A and B, where A depends on a resolved C and an unresolved D,
                // give a root with children A and B. A gets children C and D, and C is expanded
                // further through its own dependencies.
                foreach(ICsCompiledLibrary dep in LibraryManager.Libraries)
                {
                    CsLibraryTreeItem dep_data = new CsLibraryTreeItem();
                    dep_data.Data = dep;
                    MTreeCore dep_tree = tree.Add(dep_data);
                    BuildLibraryList(dep_tree, dep);
                }
            }
            // The selection handler indexes this list by the grid's row number.
            LibraryList = new MDataGridTreeSupport(tree);
        }
        public void ResetLibraryTree()
        {
            // Clears the node at index 0 of the detail tree's core, with IsFreeze set around the
            // change. Nothing is added back here.
            MTreeCore tree = UI_LibTree.Core[0];
            UI_LibTree.IsFreeze = true;
            tree.Clear();
            UI_LibTree.IsFreeze = false;
        }
        protected void BuildLibraryList(MTreeCore tree, ICsCompiledLibrary lib)
        {
            foreach(CsDependedLibraryInfo dep in lib.DependedLibraries)
            {
                CsLibraryTreeItem data = new CsLibraryTreeItem();
                // An unresolved dependency keeps its CsDependedLibraryInfo as data and stays a
                // leaf. A resolved one shows the library and is expanded recursively.
                if (dep.Library == null)
                    data.Data = dep;
                else
                    data.Data = dep.Library;
                MTreeCore dep_tree = tree.Add(data);
                if(dep.Library != null)
                    BuildLibraryList(dep_tree, dep.Library);
            }
        }

        private void UI_LibList_SelectionChanged(object sender, MDataGridSelectionChangedEventArgs e)
        {
            // A row outside the list, such as -1 when nothing is selected, gives null. So does a
            // row whose data is not a compiled library, such as the manager root or an unresolved
            // dependency.
            Library = e.NewRow >= 0 && e.NewRow < LibraryList.Count ? (((CsLibraryTreeItem)LibraryList[e.NewRow])?.Data as ICsCompiledLibrary) : null;
        }
    }
}
