/*
 * Lets the user pick one dated backup file from the Files list and confirm or decline the choice.
 * Replacing Files clears SelectedFile, and every SelectedFile change enables or disables the Yes
 * button, so confirming is possible only while a file is selected. Clicks are re-raised as Yes and
 * No events with the dialog as sender, and the caller reads SelectedFile. Title comes from the
 * application's localized string table.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Files;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// BackupReloadDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class BackupReloadDialog : UserControl, IDialog
    {
        public BackupReloadDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty array, so Files is never null unless a caller sets it to null.
        /// </summary>
        public static readonly DependencyProperty FilesProperty = DependencyProperty.Register("Files", typeof(IList<DatedFile>), typeof(BackupReloadDialog), new PropertyMetadata(new DatedFile[0], OnPropertyChanged_Files));
        public IList<DatedFile> Files
        {
            get { return (IList<DatedFile>)GetValue(FilesProperty); }
            set { SetValue(FilesProperty, value); }
        }
        static void OnPropertyChanged_Files(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BackupReloadDialog)
            {
                ((BackupReloadDialog)d).OnFilesChanged(e);
            }
        }
        /// <summary>
        /// Clears the selection whenever a new list is assigned, so a file from an earlier list
        /// cannot stay selected. Through the SelectedFile callback, this also disables BN_Yes.
        /// </summary>
        protected virtual void OnFilesChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedFile = null;
        }

        public static readonly DependencyProperty SelectedFileProperty = DependencyProperty.Register("SelectedFile", typeof(DatedFile), typeof(BackupReloadDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedFile));
        public DatedFile SelectedFile
        {
            get { return (DatedFile)GetValue(SelectedFileProperty); }
            set { SetValue(SelectedFileProperty, value); }
        }
        static void OnPropertyChanged_SelectedFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BackupReloadDialog)
            {
                ((BackupReloadDialog)d).OnSelectedFileChanged(e);
            }
        }
        /// <summary>
        /// Ties the Yes button to having a selection. This runs only on changes, so the state
        /// before the first change comes from the XAML.
        /// </summary>
        protected virtual void OnSelectedFileChanged(DependencyPropertyChangedEventArgs e)
        {
            BN_Yes.IsEnabled = SelectedFile != null;
        }

        /// <summary>
        /// Stored with an empty-string default; this code does not react to changes.
        /// </summary>
        public static readonly DependencyProperty CancelOpenFileProperty = DependencyProperty.Register("CancelOpenFile", typeof(string), typeof(BackupReloadDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_CancelOpenFile));
        public string CancelOpenFile
        {
            get { return (string)GetValue(CancelOpenFileProperty); }
            set { SetValue(CancelOpenFileProperty, value); }
        }
        static void OnPropertyChanged_CancelOpenFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BackupReloadDialog)
            {
                ((BackupReloadDialog)d).OnCancelOpenFileChanged(e);
            }
        }
        protected virtual void OnCancelOpenFileChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Looked up on each read through App.LS using the key Dialog.BackupRestore.
        /// </summary>
        public object Title { get { return App.LS["Dialog.BackupRestore"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null) { Yes(this, e); }
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) { No(this, e); }
        }
    }
}
