/*
 * Edits the ordered list of CoE startup commands of one EtherCAT slave shown in DG_Startup. New
 * commands are appended and opened at once in a reusable dialog; a double-click or Edit opens an
 * existing one. Move up and move down shift the whole selected block of rows by one place. The
 * buttons are enabled from the current selection and refreshed on every selection change.
 */
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.UI.DataGrids;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// StartupPage.xaml 的交互逻辑
    /// </summary>
    public partial class StartupPage : UserControl
    {
        public StartupPage()
        {
            InitializeComponent();
            // Run here once so that, with nothing selected, only New starts enabled.
            UpdateButtonsEnabled();
        }

        #region 核心

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IEtherCatSlave), typeof(StartupPage), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IEtherCatSlave Core
        {
            get => (IEtherCatSlave)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupPage sp)
                sp.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        protected void UpdateButtonsEnabled()
        {
            this.BN_New.IsEnabled = true;

            this.BN_Remove.IsEnabled = this.BN_Edit.IsEnabled = this.DG_Startup.SelectedItem != null;

            // Moving up needs a row above the selection, and moving down needs a row below its
            // last row; for example, with 5 rows a block whose Y1 is 4 cannot move down.
            this.BN_MoveUp.IsEnabled = this.DG_Startup.SelectedItem != null && this.DG_Startup.SelectedRect.Y > 0;
            this.BN_MoveDown.IsEnabled = this.DG_Startup.SelectedItem != null && this.DG_Startup.SelectedRect.Y1 + 1 < this.DG_Startup.Items.Count;
        }

        private Dialogs.AddOrEditStartupEntry entrydialog;

        /// <summary>
        /// Opens the entry dialog on the command; the row shows its new transitions when it closes.
        /// </summary>
        protected void Edit(ICoEInitCmdWrapper coe)
        {
            // Nothing opens without a slave.
            if (this.Core == null) return;
            if (entrydialog == null)
            {
                entrydialog = new Dialogs.AddOrEditStartupEntry();
                // The handler is attached once, when the dialog is built, and reads the dialog's
                // current Core. It therefore refreshes ShowTransition on whichever command was
                // edited last.
                entrydialog.Yes += (sender, e) => entrydialog.Core?.RaisePropertyChanged(nameof(ICoEInitCmdWrapper.ShowTransition));
            }
            entrydialog.Core = coe;
            Draverio.Common.App.MW.DialogEnter(entrydialog);
        }

        private void MDataGridColumn_MouseDown(object sender, MDataGridControlGroupEventArgs<System.Windows.Input.MouseButtonEventArgs> e)
        {
            if (e.InternalEvent == null)
                return;
            // Only double-clicks open the editor.
            if (e.InternalEvent.ClickCount != 2)
                return;

            if (e.Data is ICoEInitCmdWrapper coe)
                this.Edit(coe);
        }
        private void DG_Startup_SelectionChanged(object sender, MDataGridSelectionChangedEventArgs e)
        {
            UpdateButtonsEnabled();
        }

        private void BN_MoveUp_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;

            var list = ioe.CoECmds;
            var recti = DG_Startup.SelectedRect;
            if (recti.Y <= 0)
                return;

            // The row just above the block moves to the block's last index, which shifts the block
            // up one place. For example, with Y 2 and Y1 4, row 1 goes to index 4 and the block
            // becomes rows 1 to 3; the selection rectangle is then redrawn one row higher.
            int oldIndex = recti.Y - 1;
            int newIndex = recti.Y1;
            // Keeps the target within the last index of the command list.
            newIndex = Math.Min(newIndex, list.Count() - 1);

            list.Move(oldIndex, newIndex);
            DG_Startup.Select(recti.X0, recti.Y0 - 1);
            DG_Startup.Multi(recti.X1, recti.Y1 - 1);
        }
        private void BN_MoveDown_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;

            var list = ioe.CoECmds;
            var recti = DG_Startup.SelectedRect;
            if (recti.Y1 + 1 >= DG_Startup.Items.Count)
                return;

            // This mirrors moving up: the row just below the block moves to the block's first
            // index. For example, with Y 1 and Y1 3, row 4 goes to index 1, the block becomes rows
            // 2 to 4, and the selection is redrawn one row lower.
            int oldIndex = recti.Y1 + 1;
            int newIndex = recti.Y;
            // Keeps the target index from going below zero.
            newIndex = Math.Max(newIndex, 0);

            list.Move(oldIndex, newIndex);
            DG_Startup.Select(recti.X0, recti.Y0 + 1);
            DG_Startup.Multi(recti.X1, recti.Y1 + 1);
        }
        private void BN_New_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;
            // The command is added before the dialog opens, so its row is already in the list
            // while it is being edited.
            var coe = new Draverio.Core.MotionControls.Bus.Wrappers.CoEInitCmdWrapper();
            ioe.CoECmds.Add(coe);
            this.Edit(coe);
        }
        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;
            // The selected rows are copied first, since removing them changes the selection.
            foreach (var coe in DG_Startup.SelectedItems.Cast<ICoEInitCmdWrapper>().ToList())
                ioe.CoECmds.Remove(coe);
        }
        private void BN_Edit_Click(object sender, RoutedEventArgs e)
        {
            if (!(this.DG_Startup.SelectedItem is ICoEInitCmdWrapper coe))
                return;

            this.Edit(coe);
        }
    }
}
