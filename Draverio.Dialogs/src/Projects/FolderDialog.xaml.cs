/*
 * Lets the user pick one of several folder-edit entries and unlock a password-protected one by
 * entering its password. Assigning Folders selects the first entry, and every change of selection
 * replaces PasswordAssert with a new MD5String, so a password typed for one folder is not carried
 * over to the next. The assert button compares that input with the stored hash of the folder's
 * original, shows a mismatch message on failure, and on success clears the message and marks the
 * entry as asserted. Yes and No are raised for the host to act on.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.Values;
using Draverio.Dialogs.Projects.Exports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// FolderDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FolderDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty FoldersProperty = DependencyProperty.Register(
            "Folders", typeof(IList<FolderModify>), typeof(FolderDialog), new PropertyMetadata(new List<FolderModify>(), OnPropertyChanged_Folders));
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register(
            "SelectedFolder", typeof(FolderModify), typeof(FolderDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedFolder));
        public static readonly DependencyProperty PasswordAssertProperty = DependencyProperty.Register(
            "PasswordAssert", typeof(MD5String), typeof(FolderDialog), new PropertyMetadata(null, OnPropertyChanged_PasswordAssert));
        public static readonly DependencyProperty PasswordDismatchMessageProperty = DependencyProperty.Register(
            "PasswordDismatchMessage", typeof(string), typeof(FolderDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_PasswordDismatchMessage));
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        public FolderDialog()
        {
            InitializeComponent();
        }

        public IList<FolderModify> Folders
        {
            get { return (IList<FolderModify>)GetValue(FoldersProperty); }
            set { SetValue(FoldersProperty, value); }
        }
        static void OnPropertyChanged_Folders(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnFoldersChanged(e);
        }
        protected virtual void OnFoldersChanged(DependencyPropertyChangedEventArgs e)
        {
            // An empty list gives a null selection, which the assert handler checks for.
            SelectedFolder = Folders.FirstOrDefault();
        }
        public FolderModify SelectedFolder
        {
            get { return (FolderModify)GetValue(SelectedFolderProperty); }
            set { SetValue(SelectedFolderProperty, value); }
        }
        static void OnPropertyChanged_SelectedFolder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnSelectedFolderChanged(e);
        }
        protected virtual void OnSelectedFolderChanged(DependencyPropertyChangedEventArgs e)
        {
            // Runs on every selection change, including a change to null, so password input never
            // outlives the folder it was typed for.
            PasswordAssert = new MD5String();
        }
        public MD5String PasswordAssert
        {
            get { return (MD5String)GetValue(PasswordAssertProperty); }
            set { SetValue(PasswordAssertProperty, value); }
        }
        static void OnPropertyChanged_PasswordAssert(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnPasswordAssertChanged(e);
        }
        protected virtual void OnPasswordAssertChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public string PasswordDismatchMessage
        {
            get { return (string)GetValue(PasswordDismatchMessageProperty); }
            set { SetValue(PasswordDismatchMessageProperty, value); }
        }
        static void OnPropertyChanged_PasswordDismatchMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FolderDialog) ((FolderDialog)d).OnPasswordDismatchMessageChanged(e);
        }
        protected virtual void OnPasswordDismatchMessageChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public object Title { get { return App.LS["Dialog.Folder"]; } }


        void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        void BN_Assert_Click(object sender, RoutedEventArgs e)
        {
            if (null == SelectedFolder) return;
            // Checks against the original folder's hash, not the edited copy's, so password
            // changes made in the dialog do not alter what unlocks the folder; the comparison is
            // MD5String.Equals.
            if (!PasswordAssert.Equals(SelectedFolder.OldFolder.MD5Password))
            {
                PasswordDismatchMessage = Draverio.Common.Properties.Resources.FolderDialog_PasswordDismatchMessage;
                // IsAsserted is left unchanged on a mismatch, so an entry that is still locked
                // stays locked.
                return;
            }
            // Clears any mismatch message left by an earlier failed attempt before marking the
            // entry unlocked.
            PasswordDismatchMessage = string.Empty;
            SelectedFolder.IsAsserted = true;
        }
    }
}
