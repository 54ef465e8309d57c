/*
 * Keeps an editable list of remote authorizations for the open project and writes it to a file
 * when confirmed. One edit dialog and one code dialog are created once and reused. Add and Edit
 * set the edit dialog's IsNew, ReplacedIndex and Core before entering it, and its Yes handler puts
 * the result back at that index or appends it. Confirming asks for a code, then a file name, and
 * only then saves and raises Yes.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Authorizes;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Authorizes
{
    /// <summary>
    /// The remote authorization list of the open project (the command that opens it needs a
    /// project). Entries are added and edited in RemoteAuthorizeEditDialog; on confirm the PC code
    /// is asked for in RemoteAuthorizeInputCodeDialog and the project writes the authorization
    /// file (IProject.SaveAuthorize).
    /// </summary>
    public partial class RemoteAuthorizeDialog : UserControl, IDialog
    {
        /// <summary>
        /// Shared by every add and edit, so each entry point resets its state before showing it.
        /// </summary>
        private readonly RemoteAuthorizeEditDialog editdialog = new RemoteAuthorizeEditDialog();
        private readonly RemoteAuthorizeInputCodeDialog codedialog = new RemoteAuthorizeInputCodeDialog();

        public RemoteAuthorizeDialog()
        {
            this.InitializeComponent();
            // Subscribed once here, so one handler serves both adding and editing.
            this.editdialog.Yes += this.EditDialog_Yes;
        }

        public ObservableCollection<RemoteAuthorize> Authorizes { get; } = new ObservableCollection<RemoteAuthorize>();

        public object Title { get => App.LS["Dialog.RemoteAuthorize"]; }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            this.editdialog.IsNew = true;
            // An index of -1 makes EditDialog_Yes append the result instead of replacing an entry.
            this.editdialog.ReplacedIndex = -1;
            this.editdialog.Core = null;
            this.editdialog.SelectedType = null;
            this.editdialog.SelectedType = System.Linq.Enumerable.FirstOrDefault(this.editdialog.TypeList);
            App.MW.DialogEnter(this.editdialog);
        }

        private void BN_Edit_Click(object sender, RoutedEventArgs e)
        {
            int index = this.LB_Authorizes.SelectedIndex;
            if (index < 0) return;
            // The edit dialog works on a clone, so cancelling leaves the entry as it was.
            this.editdialog.IsNew = false;
            this.editdialog.ReplacedIndex = index;
            this.editdialog.Core = this.Authorizes[index].Clone();
            App.MW.DialogEnter(this.editdialog);
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            int index = this.LB_Authorizes.SelectedIndex;
            if (index >= 0) this.Authorizes.RemoveAt(index);
        }

        private void EditDialog_Yes(object sender, RoutedEventArgs e)
        {
            RemoteAuthorize core = this.editdialog.Core;
            // A null Core leaves the list unchanged.
            if (core == null) return;
            int index = this.editdialog.ReplacedIndex;
            // An index outside the list, such as -1 from Add or one past the end after a removal,
            // falls through to Add.
            if (index >= 0 && index < this.Authorizes.Count) this.Authorizes[index] = core;
            else this.Authorizes.Add(core);
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no project or an empty list nothing happens and the dialog stays open.
            if (App.MC.Pro == null || this.Authorizes.Count == 0) return;
            // Cleared so a code left over from an earlier confirm cannot be saved again.
            this.codedialog.AuthorizeCode = string.Empty;
            bool confirmed = false;
            RoutedEventHandler onyes = (_s, _e) => confirmed = true;
            this.codedialog.Yes += onyes;
            // confirmed is set only if the code dialog raises Yes before this call returns,
            // because the handler is removed right after it.
            App.MW.DialogEnter(this.codedialog);
            this.codedialog.Yes -= onyes;
            if (!confirmed || string.IsNullOrEmpty(this.codedialog.AuthorizeCode)) return;
            SaveFileDialog dialog = new SaveFileDialog();
            // Cancelling the file picker returns without saving or raising Yes.
            if (dialog.ShowDialog() != true) return;
            App.MC.Pro.SaveAuthorize(dialog.FileName, this.codedialog.AuthorizeCode, this.Authorizes);
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
