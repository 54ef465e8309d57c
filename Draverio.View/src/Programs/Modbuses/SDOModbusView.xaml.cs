/*
 * Edits SDO MODBUS tables the same way the MODBUS view edits MODBUS tables. Core fills the chooser
 * and selects the first table, and toolbar commands go through the shared ModbusGridCommands. Grid
 * commands run on the selected SDOModbus table, with SDOModbusItem as the type of new rows. The
 * columns differ, and the project is notified through NoticeModifySDOModbus.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Modbuses;
using Draverio.Simulate;

namespace Draverio.View.Programs.Modbuses
{
    /// <summary>
    /// SDO MODBUS set-up editor of the main tab: the project's SDO MODBUS tables in a chooser, the
    /// chosen table's items in a grid, edited by the same ModbusItem commands as the MODBUS view.
    /// </summary>
    public partial class SDOModbusView : UserControl, ISDOModbusView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(ISDOModbusSystem), typeof(SDOModbusView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public ISDOModbusSystem Core { get => (ISDOModbusSystem)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((SDOModbusView)d).OnCoreChanged(e); }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(ISDOModbus), typeof(SDOModbusView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public ISDOModbus SelectedItem { get => (ISDOModbus)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public SDOModbusView()
        {
            // InitializeComponent must come first, since IvLang sets headers on the columns it
            // creates.
            InitializeComponent();
            IvLang();
            ApplyConfig();
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            (UI_Tables.ItemsSource as QListFace<ISDOModbus>)?.Dispose();
            UI_Tables.ItemsSource = Core == null ? null : new QListFace<ISDOModbus>(Core);
            // An empty system selects nothing, which disables the toolbar's item commands.
            SelectedItem = Core != null && Core.Count > 0 ? Core[0] : null;
        }

        public void ApplyConfig()
        {
            new DataGridConfigurator().ApplyConfig(UI_DataGrid);
        }

        public void IvLang()
        {
            CN_NodeId.Header = Common.Properties.Resources.Modbus_NodeId;
            CN_SlaveAddress.Header = Common.Properties.Resources.Modbus_SlaveRegister;
            CN_SlaveCount.Header = Common.Properties.Resources.Modbus_SlaveCount;
            CN_MasteAddress.Header = Common.Properties.Resources.Modbus_MasteRegister;
            CN_RW.Header = Common.Properties.Resources.Modbus_RW;
        }

        public bool IvCanExecute(IMCommand cmd)
        {
            // Passes the selected table's item count; without a table the count is null and every
            // command reports false.
            return ModbusGridCommands.CanExecute(UI_DataGrid, SelectedItem?.Count, cmd);
        }

        public void IvExecute(IMCommand cmd)
        {
            ModbusGridCommands.Execute(UI_DataGrid, SelectedItem?.Count, cmd);
        }

        public void ScrollCenterAndSelect(ISDOModbusItem item)
        {
            // The item's parent table is selected before its row is located, so the index refers
            // to that table. Items without a parent are ignored.
            if (item?.Parent == null) return;
            SelectedItem = item.Parent;
            ModbusGridCommands.SelectCenter(UI_DataGrid, item.Parent.IndexOf(item));
        }

        private void UI_DataGrid_CanExecute(object sender, MDataGridCommandCanExecuteEventArgs e)
        {
            e.CanExecute = SelectedItem != null;
        }

        private void UI_DataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            // Only a concrete SDOModbus table is edited; otherwise the command does nothing and
            // nothing is reported.
            var table = SelectedItem as SDOModbus;
            if (table == null) return;
            // Rows the runner adds are SDOModbusItem instances made for this table. The runner is
            // disposed once the command has run.
            using (var runner = new MDataGridCommandRunner<ISDOModbusItem>(UI_DataGrid, table, () => new SDOModbusItem(table)))
            {
                runner.Execute(e);
            }
            // Sent after each command run on a table; when no project is open, no notice is sent.
            App.MC.Pro?.NoticeModifySDOModbus();
        }
    }
}
