/*
 * Dialog content that shows the library resources as a master-mode tree, rebuilt from
 * App.MC.CsLibs whenever it becomes visible. Close raises No. Install lets the user pick a
 * compiled library file and passes its path on through the Install event, and the handler does the
 * installing.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Mouse = System.Windows.Input.Mouse;

namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// CsLibraryResourcesDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CsLibraryResourcesDialog : UserControl, IDialog
    {
        public CsLibraryResourcesDialog()
        {
            InitializeComponent();
        }

        public object Title => App.LS["Dialog.CodeSys.Library"];
        public void Reset()
        {
            MTreeCore tree = UI_Tree.Core;
            UI_Tree.IsFreeze = true;
            // Master mode adds a child node for each version under every library group.
            CsLibraryTreeItem.BuildMaster(tree, App.MC.CsLibs);
            UI_Tree.IsFreeze = false;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event CsLibraryInstallEventHandler Install;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Rebuilds only when the dialog changes from hidden to shown, so reopening it reflects
            // libraries installed in the meantime.
            if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                Reset();
            }
        }

        private void BN_Close_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BN_Install_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The filter reads as the localized description, a bar, then *.compiled-library, so
            // only files with that extension are listed.
            dialog.Filter = string.Format("{0}|*.{1}",
                Draverio.Common.Properties.Resources.OpenDialog_CoDeSysV3CompiledLibrary,
                "compiled-library");
            // ShowDialog returns a nullable bool. Only an explicit true, meaning a confirmed
            // choice, raises Install.
            if (dialog.ShowDialog() == true)
            {
                Install?.Invoke(this, new CsLibraryInstallEventArgs(dialog.FileName));
            }
        }
    }
}
