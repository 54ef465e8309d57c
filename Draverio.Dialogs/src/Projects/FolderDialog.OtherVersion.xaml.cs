/*
 * A WPF dialog that edits a list of FolderModify entries and unlocks entries that are
 * password-protected. Assigning Folders selects its first entry. Every change of SelectedFolder
 * replaces PasswordAssert with a new MD5String, so input for one folder is not checked against
 * another. The assert button compares PasswordAssert with the password hash of the selected
 * entry's original folder. It then either shows a mismatch message or marks the entry as asserted,
 * and Yes and No only raise events for the host.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Mains.ProjTrees;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects
{
    public partial class FolderDialog : UserControl, IDialog
    {
        public FolderDialog()
        {
            this.InitializeComponent();
        }

#region Folders 依存プロパティ
        /// <summary>
        /// The registered default is one List created once for the property metadata. It is
        /// therefore shared by every FolderDialog that has not been given its own list, and adding
        /// to it does not run OnFoldersChanged.
        /// </summary>
        public IList<FolderModify> Folders
        {
            get { return (IList<FolderModify>)this.GetValue(FoldersProperty); }
            set { this.SetValue(FoldersProperty, value); }
        }

        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty FoldersProperty = DependencyProperty.Register(
            "Folders", typeof(IList<FolderModify>), typeof(FolderDialog),
            new PropertyMetadata(new List<FolderModify>(), OnPropertyChanged_Folders));

        private static void OnPropertyChanged_Folders(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnFoldersChanged(e);
        }

        /// <summary>
        /// Runs only when a different list is assigned, not when entries are added. It picks the
        /// first entry, or null for an empty list.
        /// </summary>
        protected virtual void OnFoldersChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedFolder = Folders.FirstOrDefault();
        }
#endregion
#region SelectedFolder 依存プロパティ
        public FolderModify SelectedFolder
        {
            get { return (FolderModify)this.GetValue(SelectedFolderProperty); }
            set { this.SetValue(SelectedFolderProperty, value); }
        }

        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register(
            "SelectedFolder", typeof(FolderModify), typeof(FolderDialog),
            new PropertyMetadata(null, OnPropertyChanged_SelectedFolder));

        private static void OnPropertyChanged_SelectedFolder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnSelectedFolderChanged(e);
        }

        /// <summary>
        /// Fires for every new selection, including null, and discards whatever was entered for the
        /// previous folder.
        /// </summary>
        protected virtual void OnSelectedFolderChanged(DependencyPropertyChangedEventArgs e)
        {
            PasswordAssert = new MD5String();
        }
#endregion
#region PasswordAssert 依存プロパティ
        public MD5String PasswordAssert
        {
            get { return (MD5String)this.GetValue(PasswordAssertProperty); }
            set { this.SetValue(PasswordAssertProperty, value); }
        }

        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty PasswordAssertProperty = DependencyProperty.Register(
            "PasswordAssert", typeof(MD5String), typeof(FolderDialog),
            new PropertyMetadata(null, OnPropertyChanged_PasswordAssert));

        private static void OnPropertyChanged_PasswordAssert(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnPasswordAssertChanged(e);
        }

        protected virtual void OnPasswordAssertChanged(DependencyPropertyChangedEventArgs e)
        {
        }
#endregion
#region PasswordDismatchMessage 依存プロパティ
        public string PasswordDismatchMessage
        {
            get { return (string)this.GetValue(PasswordDismatchMessageProperty); }
            set { this.SetValue(PasswordDismatchMessageProperty, value); }
        }

        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty PasswordDismatchMessageProperty = DependencyProperty.Register(
            "PasswordDismatchMessage", typeof(string), typeof(FolderDialog),
            new PropertyMetadata(string.Empty, OnPropertyChanged_PasswordDismatchMessage));

        private static void OnPropertyChanged_PasswordDismatchMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnPasswordDismatchMessageChanged(e);
        }

        protected virtual void OnPasswordDismatchMessageChanged(DependencyPropertyChangedEventArgs e)
        {
        }
#endregion
        public object Title { get { return App.LS["Dialog.Folder"]; } }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
        /// <summary>
        /// Does nothing without a selection. The check runs against OldFolder rather than
        /// NewFolder, so edits to the new password never affect unlocking. On a mismatch the
        /// message appears and IsAsserted stays as it was. On a match the message is cleared and
        /// IsAsserted is set, which FolderModify reports through PropertyChanged.
        /// </summary>
        private void BN_Assert_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedFolder == null) return;
            if (!PasswordAssert.Equals(SelectedFolder.OldFolder.MD5Password))
            {
                PasswordDismatchMessage = Common.Properties.Resources.FolderDialog_PasswordDismatchMessage;
                return;
            }
            PasswordDismatchMessage = string.Empty;
            this.SelectedFolder.IsAsserted = true;
        }
    }
}
