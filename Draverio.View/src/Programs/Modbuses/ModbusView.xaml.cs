/*
 * Shows the MODBUS tables of an IModbusSystem in a chooser and edits the chosen table's items in
 * an MDataGrid. Toolbar commands reach ModbusGridCommands through IvCanExecute and IvExecute,
 * which turn them into grid commands bounded by the selected rows and the table's item count. Grid
 * commands that arrive at UI_DataGrid_Executed run on the chosen table through an
 * MDataGridCommandRunner, and then the project is told its MODBUS set-up changed.
 * ModbusGridCommands is shared with the SDO MODBUS view.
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
    /// MODBUS set-up editor of the main tab: the project's MODBUS tables in a chooser, the chosen
    /// table's items in a grid. The ModbusItem commands of the main tab's toolbar run on the grid
    /// rows.
    /// </summary>
    public partial class ModbusView : UserControl, IModbusView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IModbusSystem), typeof(ModbusView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IModbusSystem Core { get => (IModbusSystem)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((ModbusView)d).OnCoreChanged(e); }

        /// <summary>
        /// Binds two-way by default, so a binding on it also sees tables chosen in code, such as
        /// the first table after Core changes.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(IModbus), typeof(ModbusView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public IModbus SelectedItem { get => (IModbus)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public ModbusView()
        {
            // InitializeComponent must run first, because IvLang and ApplyConfig use the columns
            // and grid it creates from the XAML.
            InitializeComponent();
            IvLang();
            ApplyConfig();
        }

        /// <summary>
        /// A new project's tables replace the chooser's list, and the first table is shown.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            (UI_Tables.ItemsSource as QListFace<IModbus>)?.Dispose();
            // The previous QListFace was disposed just before this line, and a new one now wraps
            // the new system. A null Core leaves the chooser without a list.
            UI_Tables.ItemsSource = Core == null ? null : new QListFace<IModbus>(Core);
            // An empty or missing system leaves no table selected. The item count is then null,
            // which turns the toolbar's item commands off.
            SelectedItem = Core != null && Core.Count > 0 ? Core[0] : null;
        }

        public void ApplyConfig()
        {
            new DataGridConfigurator().ApplyConfig(UI_DataGrid);
        }

        public void IvLang()
        {
            CN_SlavePort.Header = Common.Properties.Resources.Modbus_SlavePort;
            CN_HandleCode.Header = Common.Properties.Resources.Modbus_HandleCode;
            CN_SlaveAddress.Header = Common.Properties.Resources.Modbus_SlaveRegister;
            CN_SlaveCount.Header = Common.Properties.Resources.Modbus_SlaveCount;
            CN_MasteAddress.Header = Common.Properties.Resources.Modbus_MasteRegister;
            CN_TriggerMode.Header = Common.Properties.Resources.Modbus_TriggerMode;
            CN_TriggerBit.Header = Common.Properties.Resources.Modbus_TriggerBit;
            CN_Comment.Header = Common.Properties.Resources.Modbus_Comment;
        }

        public bool IvCanExecute(IMCommand cmd)
        {
            return ModbusGridCommands.CanExecute(UI_DataGrid, SelectedItem?.Count, cmd);
        }

        public void IvExecute(IMCommand cmd)
        {
            ModbusGridCommands.Execute(UI_DataGrid, SelectedItem?.Count, cmd);
        }

        public void ScrollCenterAndSelect(IModbusItem item)
        {
            if (item?.Parent == null) return;
            SelectedItem = item.Parent;
            // The item's table is selected first, so the row index refers to that table. An item
            // not found there gives -1, and SelectCenter then does nothing.
            ModbusGridCommands.SelectCenter(UI_DataGrid, item.Parent.IndexOf(item));
        }

        private void UI_DataGrid_CanExecute(object sender, MDataGridCommandCanExecuteEventArgs e)
        {
            e.CanExecute = SelectedItem != null;
        }

        private void UI_DataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            // Only a concrete Modbus table is edited. Any other IModbus, or no table at all, makes
            // the command do nothing.
            var table = SelectedItem as Modbus;
            if (table == null) return;
            // Rows the runner adds are new ModbusItem instances made for this table. The runner is
            // disposed as soon as the command has run.
            using (var runner = new MDataGridCommandRunner<IModbusItem>(UI_DataGrid, table, () => new ModbusItem(table)))
            {
                runner.Execute(e);
            }
            // The project is notified after each command run on a table. With no project open, Pro
            // is null and nothing is sent.
            App.MC.Pro?.NoticeModifyModbus();
        }
    }

    /// <summary>
    /// The main tab's ModbusItem commands as grid row commands on the selected rows, shared by the
    /// MODBUS and SDO MODBUS views.
    /// </summary>
    internal static class ModbusGridCommands
    {
        /// <summary>
        /// Maps the seven ModbusItem toolbar commands to their grid commands. Any other command
        /// maps to None, which CanExecute rejects.
        /// </summary>
        private static Enum_MUICommand ToGrid(Enum_MUICommand e)
        {
            switch (e)
            {
                case Enum_MUICommand.ModbusItemCreate: return Enum_MUICommand.DataGrid_Create;
                case Enum_MUICommand.ModbusItemInsert: return Enum_MUICommand.DataGrid_Insert;
                case Enum_MUICommand.ModbusItemRemove: return Enum_MUICommand.DataGrid_Remove;
                case Enum_MUICommand.ModbusItemUp: return Enum_MUICommand.DataGrid_MoveUp;
                case Enum_MUICommand.ModbusItemDown: return Enum_MUICommand.DataGrid_MoveDown;
                case Enum_MUICommand.ModbusItemFirst: return Enum_MUICommand.DataGrid_MoveTop;
                case Enum_MUICommand.ModbusItemLast: return Enum_MUICommand.DataGrid_MoveBottom;
                default: return Enum_MUICommand.None;
            }
        }

        /// <summary>
        /// The selected rows within the table, or (-1, 0) when none is selected.
        /// </summary>
        private static void GetRows(MDataGrid grid, int count, out int start, out int n)
        {
            start = grid.SelectedRow;
            // A selection that starts outside the table gives no rows; otherwise its height is cut
            // at the table's end. With 10 items, row 8 selected and a 5-row selection, n is min(5,
            // 2) = 2.
            n = start < 0 || start >= count ? 0 : System.Math.Min(grid.SelectedRect.H, count - start);
            if (n == 0) start = -1;
        }

        public static bool CanExecute(MDataGrid grid, int? count, IMCommand cmd)
        {
            if (count == null || cmd == null) return false;
            GetRows(grid, count.Value, out int start, out int n);
            switch (ToGrid(cmd.E))
            {
                case Enum_MUICommand.DataGrid_Create: return true;
                case Enum_MUICommand.DataGrid_Insert:
                case Enum_MUICommand.DataGrid_Remove: return n > 0;
                case Enum_MUICommand.DataGrid_MoveUp:
                case Enum_MUICommand.DataGrid_MoveTop: return n > 0 && start > 0;
                case Enum_MUICommand.DataGrid_MoveDown:
                // Moving down needs rows below the selection. With 10 items, start 8 and n 2, 8 +
                // 2 is not below 10, so the command is off.
                case Enum_MUICommand.DataGrid_MoveBottom: return n > 0 && start + n < count.Value;
                default: return false;
            }
        }

        public static void Execute(MDataGrid grid, int? count, IMCommand cmd)
        {
            if (!CanExecute(grid, count, cmd)) return;
            GetRows(grid, count.Value, out int start, out int n);
            var e = ToGrid(cmd.E);
            // Create ignores the selection and appends: it starts at the table's end with zero
            // selected rows.
            if (e == Enum_MUICommand.DataGrid_Create) { start = count.Value; n = 0; }
            grid.Execute(e, start, n);
        }

        public static void SelectCenter(MDataGrid grid, int row)
        {
            if (row < 0) return;
            grid.InvalidateItemsForce();
            grid.SelectLine(row);
            grid.SelectIntoCenter();
        }
    }
}
