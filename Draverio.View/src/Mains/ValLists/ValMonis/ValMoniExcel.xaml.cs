/*
 * A WPF user control that shows a value-monitor list in a data grid (UI_DataGrid) and works with a
 * ValMoniTabItem set as its DataContext. When the DataContext changes, the control registers
 * itself as the new tab item's ExcelView and unregisters from the old one, so the tab item can
 * reach the grid. Grid events flow back to the model: typing a new row goes to TabItem.Create,
 * finishing an edit in the set-value column writes the item, and grid commands run through an
 * MDataGridCommandRunner over the list's items. The context menu is built the first time the
 * control becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Values;

namespace Draverio.View.Mains.ValLists.ValMonis
{
    /// <summary>
    /// ValMoniExcel.xaml の相互作用ロジック
    /// </summary>
    public partial class ValMoniExcel : UserControl
    {
        /// <summary>
        /// Taken from the control's resources in the constructor; null if the "CommentColumn"
        /// resource is not an MDataGridColumn.
        /// </summary>
        private MDataGridColumn commentcolumn;
        private ContextMenu contextmenu;
        private IValMoniItem editingitem;
        private string editingvalue;

        public ValMoniExcel()
        {
            // Must run before FindResource so the resources declared in XAML are loaded;
            // FindResource throws if the key cannot be found.
            InitializeComponent();

            commentcolumn = this.FindResource("CommentColumn") as MDataGridColumn;
        }

        /// <summary>
        /// Null whenever the DataContext is not a ValMoniTabItem, so the handlers below reach it
        /// through null-conditional calls or guards.
        /// </summary>
        public ValMoniTabItem TabItem => DataContext is ValMoniTabItem ? (ValMoniTabItem)DataContext : null;

        public MDataGridColumn CommentColumn => commentcolumn;

        /// <summary>
        /// Builds a new menu in three groups split by separators (monitor actions, editing
        /// commands, CSV/LQD transfer) and replaces this control's ContextMenu. OnPropertyChanged
        /// calls it only while contextmenu is still null.
        /// </summary>
        protected void InitializeContextMenu()
        {
            contextmenu = new ContextMenu();
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValMoniSearch) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValMoniExcel_Replace) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValMoniExcel_Duplicate) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValMoniMultiAdd) });

            contextmenu.Items.Add(new Separator());

            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Undo) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Redo) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Cut) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Comm_SoftCut) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Copy) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Paste) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.Remove) });

            contextmenu.Items.Add(new Separator());

            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_CopyCSV) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_PasteCSV) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_SaveCSV) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_LoadCSV) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_SaveLQD) });
            contextmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.ValElemExcel_LoadLQD) });

            this.ContextMenu = contextmenu;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                // Setting ExcelView on the tab item saves or restores the grid's scroll position.
                // When switching from tab A to tab B, clearing A first stores A's visible rect,
                // and assigning B then moves the grid to B's last stored top-left.
                if (e.OldValue is ValMoniTabItem)
                {
                    ((ValMoniTabItem)e.OldValue).ExcelView = null;
                }

                if (e.NewValue is ValMoniTabItem)
                {
                    ((ValMoniTabItem)e.NewValue).ExcelView = this;
                }
            }

            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // Builds the menu lazily, only on the first visibility change to true; later
                    // show and hide cycles reuse it.
                    if (contextmenu == null)
                    {
                        InitializeContextMenu();
                    }
                }
            }
        }

        private void MDataGrid_Created(object sender, MDataGridCreateEventArgs e)
        {
            // The column header text serves as the property name, which TabItem.Create compares
            // with resource strings. A null result, when there is no tab item or its list is not a
            // ValMoniList, leaves NewItem null.
            e.NewItem = TabItem?.Create(e.Column.Header.ToString(), e.Text);
        }

        private void MDataGrid_EditEnd(object sender, MDataGridEditEventArgs e)
        {
            // Rows that are not monitor items are ignored.
            if (!(e.Item is IValMoniItem)) { return; }

            IValMoniItem item = (IValMoniItem)e.Item;

            // The header is compared with the localized resource string, so only edits in the
            // set-value column call Write; edits in other columns only change the item.
            if (e.Column.Header?.ToString() == Draverio.Common.Properties.Resources.ValMoniExcel_SetValue)
            {
                item.Write();
            }
        }

        private void MDataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            // Commands only run on tabs that wrap a ValMoniList; other tabs ignore them.
            ValMoniList list = TabItem?.OldList as ValMoniList;
            if (list == null) { return; }

            try
            {
                // The runner gets the grid, the live item collection and a factory for blank rows
                // bound to this list. The using block disposes it after the command.
                using (var runnner = new MDataGridCommandRunner<ValMoniItem>(UI_DataGrid, list.Items, () => new ValMoniItem(list)))
                {
                    runnner.Execute(e);
                    // An exception from Execute is caught below, so in that case NoticeModify is
                    // not called.
                    App.MC.Pro?.NoticeModify();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
