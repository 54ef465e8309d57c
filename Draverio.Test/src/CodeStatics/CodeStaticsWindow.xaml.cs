/*
 * Dialog for counting source lines: the execute button reads a path and a semicolon-separated
 * extension list, builds the CodeStaticsSystem tree into UI_Tree on the UI thread, and then runs
 * the counting on a background task. The built system is kept in the Core dependency property, and
 * closing raises No.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UI.TreeViews;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.CodeStatics
{
    /// <summary>
    /// CodeStaticsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CodeStaticsWindow : UserControl, IDialog
    {
        public CodeStaticsWindow()
        {
            InitializeComponent();
        }
        #region Core
        /// <summary>
        /// The change callback forwards to OnCoreChanged, which does nothing here and can be
        /// overridden.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(CodeStaticsSystem), typeof(CodeStaticsWindow), new PropertyMetadata(null, OnPropertyChanged_Core));
        public CodeStaticsSystem Core
        {
            get
            {
                return (CodeStaticsSystem)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CodeStaticsWindow)
            {
                ((CodeStaticsWindow)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            return;
        }
        #endregion
        object IDialog.Title
        {
            get
            {
                return "代码统计";
            }
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Execute_Click(object sender, RoutedEventArgs e)
        {
            string filename = this.TX_File.Text;
            // Empty entries are dropped, so .cs;;.xaml; gives .cs and .xaml.
            string[] exts = this.TX_Exts.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (string.IsNullOrEmpty(filename))
            {
                App.MW.ShowUnder(string.Format("路径为空。"));
                return;
            }
            // The tree is frozen while it is cleared and rebuilt, and the whole directory walk
            // runs here before counting begins.
            this.UI_Tree.IsFreeze = true;
            this.UI_Tree.Core.Clear();
            CodeStaticsSystem codestatics = new CodeStaticsSystem(this, filename, exts, this.UI_Tree.Core);
            // A null root means the path does not exist or is a file without a listed extension.
            if (codestatics.RootFile == null)
            {
                App.MW.ShowUnder(string.Format("找不到 {0}", filename));
                return;
            }
            this.Core = codestatics;
            this.UI_Tree.IsFreeze = false;
            // Only the line counting leaves the UI thread; its label updates come back through the
            // dispatcher.
            Task.Factory.StartNew(() =>
            {
                codestatics.Execute();
            });
        }
        private void BN_Close_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BN_File_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult res = dialog.ShowDialog();
                // Either Yes or OK from the folder browser accepts the selected path.
                if (res == System.Windows.Forms.DialogResult.Yes || res == System.Windows.Forms.DialogResult.OK)
                {
                    this.TX_File.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
