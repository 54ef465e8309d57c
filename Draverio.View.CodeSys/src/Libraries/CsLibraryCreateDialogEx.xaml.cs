/*
 * Dialog content that shows the library resource folders as a tree, rebuilt from App.MC.CsLibs
 * each time it becomes visible. It reports the user's choice through the Yes and No events.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// CsLibraryCreateDialogEx.xaml 的交互逻辑
    /// </summary>
    public partial class CsLibraryCreateDialogEx : UserControl, IDialog
    {
        public CsLibraryCreateDialogEx()
        {
            InitializeComponent();
        }

        public object Title => App.LS["Dialog.CodeSys.Library.Create"];
        public void Reset()
        {
            // IsFreeze brackets the rebuild. Build clears the tree and refills it in non-master
            // mode, so library groups get no version children.
            MTreeCore tree = UI_Tree.Core;
            UI_Tree.IsFreeze = true;
            CsLibraryTreeItem.Build(tree, App.MC.CsLibs);
            UI_Tree.IsFreeze = false;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only the change from hidden to shown triggers Reset, so each opening shows the
            // current libraries.
            if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                Reset();
            }
        }
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The button's routed event args are passed on unchanged.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
