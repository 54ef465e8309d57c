/*
 * Shows one password input box per folder in CheckFolders and lets the user confirm only once
 * every listed folder has been unlocked. Assigning CheckFolders binds each folder to a box in the
 * SP_Boxs panel, creating boxes as needed and hiding the surplus. Each box reports the outcome
 * through AssertOk or AssertFailed. A success marks the folder asserted and hides its box, and
 * once no folder is left unasserted the Yes event is raised without a click. A failure only sets
 * ErrorMessage, which is cleared again whenever the control becomes visible.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Mains;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// ProjTreeFolderPasswordInputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProjTreeFolderPasswordInputDialog : UserControl, IDialog
    {
        HashSet<IProjTreeItem> itemset = new HashSet<IProjTreeItem>();
        /// <summary>
        /// Boxes are never removed, only reused or collapsed, so their order matches CheckFolders
        /// by index and each box is subscribed to its events exactly once.
        /// </summary>
        List<ProjTreeFolderPasswordInputBox> boxs = new List<ProjTreeFolderPasswordInputBox>();


        #region DependencyProperty

        public Action NextAction
        {
            get { return (Action)GetValue(NextActionProperty); }
            set { SetValue(NextActionProperty, value); }
        }
        public static readonly DependencyProperty NextActionProperty = DependencyProperty.Register(
            "NextAction", typeof(Action), typeof(ProjTreeFolderPasswordInputDialog),
            new PropertyMetadata(null, OnPropertyChanged_NextAction));

        static void OnPropertyChanged_NextAction(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjTreeFolderPasswordInputDialog) ((ProjTreeFolderPasswordInputDialog)d).OnNextActionChanged(e);
        }
        protected virtual void OnNextActionChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public IList<IProjTreeFolder> CheckFolders
        {
            get { return (IList<IProjTreeFolder>)GetValue(CheckFoldersProperty); }
            set { SetValue(CheckFoldersProperty, value); }
        }
        public static readonly DependencyProperty CheckFoldersProperty = DependencyProperty.Register(
            "CheckFolders", typeof(IList<IProjTreeFolder>), typeof(ProjTreeFolderPasswordInputDialog),
            new PropertyMetadata(new List<IProjTreeFolder>(), OnPropertyChanged_CheckFolders));

        static void OnPropertyChanged_CheckFolders(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjTreeFolderPasswordInputDialog) ((ProjTreeFolderPasswordInputDialog)d).OnCheckFoldersChanged(e);
        }
        /// <summary>
        /// Runs only when a new list is assigned to CheckFolders, because changing the items of the
        /// current list does not raise the property change.
        /// </summary>
        protected virtual void OnCheckFoldersChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.CheckFolders != null)
                for (var i = 0; i < this.CheckFolders.Count(); i++)
                {
                    // Grows the pool until index i exists. For example, with 3 pooled boxes and 5
                    // folders, boxes 3 and 4 are created here, added to the panel and wired to the
                    // handlers.
                    while (boxs.Count(item => true) <= i)
                    {
                        var box = new ProjTreeFolderPasswordInputBox();
                        boxs.Add(box);
                        this.SP_Boxs.Children.Add(box);
                        box.AssertOk += OnBoxAssertOk;
                        box.AssertFailed += OnBoxAssertFailed;
                    }
                    var folder = this.CheckFolders[i];
                    var box0 = this.boxs[i];
                    // Resets the folder so it has to be unlocked again each time the list is
                    // assigned, even if it was asserted earlier.
                    folder.IsAsserted = false;
                    box0.Folder = folder;
                    box0.Visibility = Visibility.Visible;
                }
            // Surplus boxes lose their folder so that their handlers return early. With 3 boxes
            // and 2 folders, box 2 is collapsed and cleared, and a null list collapses every box.
            for (var i = this.CheckFolders?.Count() ?? 0; i < this.boxs.Count(); i++)
            {
                var box = this.boxs[i];
                box.Folder = null;
                box.Visibility = Visibility.Collapsed;
            }
            // Yes is enabled when no unasserted folder is found, which includes a null or empty
            // list.
            this.BN_Yes.IsEnabled = this.CheckFolders?.FirstOrDefault(folder => !folder.IsAsserted) is null;
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
            "ErrorMessage", typeof(string), typeof(ProjTreeFolderPasswordInputDialog),
            new PropertyMetadata(string.Empty, OnPropertyChanged_ErrorMessage));

        static void OnPropertyChanged_ErrorMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjTreeFolderPasswordInputDialog) ((ProjTreeFolderPasswordInputDialog)d).OnErrorMessageChanged(e);
        }
        protected virtual void OnErrorMessageChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region Normal Properties
        public object Title { get => App.LS["Dialog.FolderCheck"]; }

        #endregion


        public event RoutedEventHandler No;
        public event RoutedEventHandler Yes;

        public ProjTreeFolderPasswordInputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears any earlier mismatch message each time the dialog is shown again.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ProjTreeFolderPasswordInputDialog.IsVisibleProperty && this.IsVisible) this.ErrorMessage = string.Empty;
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        private void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);

        /// <summary>
        /// Handles a successful password check from a box bound to a folder, and ignores any other
        /// sender.
        /// </summary>
        private void OnBoxAssertOk(object sender, RoutedEventArgs e)
        {
            if (!(sender is ProjTreeFolderPasswordInputBox)) return;
            var box = (ProjTreeFolderPasswordInputBox)sender;
            if (box.Folder is null) return;
            box.Folder.IsAsserted = true;
            box.Visibility = Visibility.Collapsed;
            this.ErrorMessage = string.Empty;
            // Recomputed over the whole list, so the last folder to succeed is the one that
            // enables Yes.
            this.BN_Yes.IsEnabled = this.CheckFolders?.FirstOrDefault(folder => !folder.IsAsserted) is null;
            // Raises Yes without a button click once every folder is asserted, which passes this
            // box's event args to the listeners.
            if (this.BN_Yes.IsEnabled) this.Yes?.Invoke(this, e);
        }
        /// <summary>
        /// A failed check leaves the folder unasserted and its box visible, so the user can try
        /// again.
        /// </summary>
        private void OnBoxAssertFailed(object sender, RoutedEventArgs e)
        {
            if (!(sender is ProjTreeFolderPasswordInputBox)) return;
            var box = (ProjTreeFolderPasswordInputBox)sender;
            if (box.Folder is null) return;
            this.ErrorMessage = Draverio.Common.Properties.Resources.FolderDialog_PasswordDismatchMessage;
        }
    }
}
