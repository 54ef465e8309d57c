/*
 * A dialog that lists the installed library resources as a tree and lets the user pick a
 * compiled-library file to install. Each time the dialog becomes visible, the tree is rebuilt from
 * App.MC.CsLibs in master mode. Closing raises No. Installing is left to whoever handles Install,
 * which receives only the chosen path.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// CsLibraryResourcesDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CsLibraryResourcesDialog : UserControl, IDialog
    {
        public CsLibraryResourcesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title is looked up in the localized string table on every read.
        /// </summary>
        public object Title { get { return App.LS["Dialog.CodeSys.Library"]; } }

        public void Reset()
        {
            var core = UI_Tree.Core;
            UI_Tree.IsFreeze = true;
            CsLibraryTreeItem.BuildMaster(core, App.MC.CsLibs);
            UI_Tree.IsFreeze = false;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event CsLibraryInstallEventHandler Install;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only the hidden-to-visible transition rebuilds, so the tree is fresh each time the
            // dialog opens and is not rebuilt when it closes.
            if (e.Property == UserControl.IsVisibleProperty &&
                !(bool)e.OldValue &&
                (bool)e.NewValue)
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
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter =
                $"{Common.Properties.Resources.OpenDialog_CoDeSysV3CompiledLibrary}|*.compiled-library";
            // ShowDialog returns a nullable bool, and only an explicit true, meaning a file was
            // chosen, raises Install.
            if (dialog.ShowDialog() == true)
            {
                Install?.Invoke(this, new CsLibraryInstallEventArgs(dialog.FileName));
            }
        }
    }

    /// <summary>
    /// Carries the full path chosen in the open dialog, fixed at construction.
    /// </summary>
    public class CsLibraryInstallEventArgs : EventArgs
    {
        public CsLibraryInstallEventArgs(string _filename)
        {
            Filename = _filename;
        }

        public string Filename
        {
            get;
            private set;
        }
    }
}
