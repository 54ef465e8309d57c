/*
 * Shows the libraries of an ICsLibraryManager as tree rows for a data grid. Setting LibraryManager
 * rebuilds LibraryList: a root item for the manager, a child for each library, and beneath each
 * library its dependencies, recursively. Picking a grid row sets Library, and that change clears
 * the first node of UI_LibTree. The flow therefore runs LibraryManager, then LibraryList, then the
 * row selection, then Library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.TreeViews;

namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// CsLibraryManagerView.xaml の相互作用ロジック
    /// </summary>
    public partial class CsLibraryManagerView : UserControl, ICsLibraryManagerView
    {
        public CsLibraryManagerView()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty LibraryManagerProperty =
            DependencyProperty.Register(
                "LibraryManager",
                typeof(ICsLibraryManager),
                typeof(CsLibraryManagerView),
                new PropertyMetadata(null, OnPropertyChanged_LibraryManager));

        public ICsLibraryManager LibraryManager
        {
            get { return (ICsLibraryManager)GetValue(LibraryManagerProperty); }
            set { SetValue(LibraryManagerProperty, value); }
        }

        private static void OnPropertyChanged_LibraryManager(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView me)
                me.OnLibraryManagerChanged(e);
        }

        /// <summary>
        /// Every new manager, including null, rebuilds the whole list.
        /// </summary>
        protected virtual void OnLibraryManagerChanged(DependencyPropertyChangedEventArgs e)
        {
            ResetLibraryList();
        }

        /// <summary>
        /// The setter is protected, so outside code can read the list but only this class replaces
        /// it, which it does in ResetLibraryList.
        /// </summary>
        public static readonly DependencyProperty LibraryListProperty =
            DependencyProperty.Register(
                "LibraryList",
                typeof(IList),
                typeof(CsLibraryManagerView),
                new PropertyMetadata(new List<object>(), OnPropertyChanged_LibraryList));

        public IList LibraryList
        {
            get { return (IList)GetValue(LibraryListProperty); }
            protected set { SetValue(LibraryListProperty, value); }
        }

        private static void OnPropertyChanged_LibraryList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView me)
                me.OnLibraryListChanged(e);
        }

        protected virtual void OnLibraryListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty LibraryProperty =
            DependencyProperty.Register(
                "Library",
                typeof(ICsCompiledLibrary),
                typeof(CsLibraryManagerView),
                new PropertyMetadata(null, OnPropertyChanged_Library));

        /// <summary>
        /// Set from the grid selection. It is null when no valid row is selected or the row does
        /// not hold a compiled library.
        /// </summary>
        public ICsCompiledLibrary Library
        {
            get { return (ICsCompiledLibrary)GetValue(LibraryProperty); }
            protected set { SetValue(LibraryProperty, value); }
        }

        private static void OnPropertyChanged_Library(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsLibraryManagerView me)
                me.OnLibraryChanged(e);
        }

        protected virtual void OnLibraryChanged(DependencyPropertyChangedEventArgs e)
        {
            ResetLibraryTree();
        }

        public void ResetLibraryList()
        {
            // The root item wraps the manager even when it is null. With a null manager no library
            // rows are added under it.
            var master = new CsLibraryTreeItem()
            {
                Data = LibraryManager,
            };
            var tree = new MTreeCore(null)
            {
                Data = master,
            };
            if (LibraryManager != null)
            {
                foreach (var item in LibraryManager.Libraries)
                {
                    var info = new CsLibraryTreeItem()
                    {
                        Data = item,
                    };
                    var t = tree.Add(info);
                    BuildLibraryList(t, item);
                }
            }
            // A new list object replaces the old one, so the dependency property raises its change
            // callback on every rebuild.
            LibraryList = new MDataGridTreeSupport(tree);
        }

        public void ResetLibraryTree()
        {
            // Core[0] must exist. That first node is cleared while IsFreeze is true, and IsFreeze
            // is reset to false afterwards.
            var parent = UI_LibTree.Core[0];
            UI_LibTree.IsFreeze = true;
            parent.Clear();
            var lib = Library;
            UI_LibTree.IsFreeze = false;
        }

        /// <summary>
        /// Walks a library's DependedLibraries depth first. A dependency whose Library is null
        /// becomes a leaf holding the dependency entry itself, while a resolved one holds the
        /// library and is walked in turn. For example, if A depends on B (resolved) and C
        /// (unresolved) and B depends on D, the result is A with children B and C, and D under B.
        /// </summary>
        protected void BuildLibraryList(MTreeCore tree, ICsCompiledLibrary lib)
        {
            foreach (var item in lib.DependedLibraries)
            {
                var info = new CsLibraryTreeItem();
                if (item.Library == null)
                    info.Data = item;
                else
                    info.Data = item.Library;
                var t = tree.Add(info);
                if (item.Library != null)
                {
                    BuildLibraryList(t, item.Library);
                }
            }
        }

        private void UI_LibList_SelectionChanged(object sender, MDataGridSelectionChangedEventArgs e)
        {
            // A row outside 0..Count-1, such as -1 when nothing is selected, gives null. Otherwise
            // the row is cast to CsLibraryTreeItem and its Data is tried as ICsCompiledLibrary, so
            // a row for an unresolved dependency also gives null.
            Library = (e.NewRow >= 0 && e.NewRow < LibraryList.Count) ?
                ((CsLibraryTreeItem)LibraryList[e.NewRow])?.Data as ICsCompiledLibrary :
                null;
        }
    }
}
