/*
 * Lists a project's breakpoints in a data grid whose four columns are built in code and bound by
 * name to each breakpoint's IsActive, Unit, Cond, CondList and SkipCount. Setting Project points
 * the grid at that project's Breakpoints. IvLang writes the column titles from the resources and
 * raises PropertyChanged for "Header", so anything bound to the dock header reads the window title
 * again. The columns must exist before IvLang runs, which is why the constructor calls it last.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.DataGrids;
using Draverio.Dock;
using R = Draverio.Common.Properties.Resources;

namespace Draverio.Simulate.View
{
    /// <summary>
    /// The breakpoint window: the project's breakpoints, one a row, with whether each is active,
    /// where it stands, its condition and how many hits it lets through.
    /// </summary>
    public partial class BreakpointListView : UserControl, IMDockContent, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register(
            nameof(Project), typeof(IProject), typeof(BreakpointListView), new PropertyMetadata(null, OnPropertyChanged_Project));

        private readonly MDataGridColumn cn_status;
        private readonly MDataGridColumn cn_position;
        private readonly MDataGridColumn cn_condition;
        private readonly MDataGridColumn cn_skipcount;

        public BreakpointListView()
        {
            InitializeComponent();
            cn_status = new MDataGridColumn() { E = Enum_MDataGridColumn.CheckBox, Width = 60 };
            cn_status.Binding = new Binding("IsActive");
            cn_position = new MDataGridColumn() { IsStretch = true, Width = 240 };
            // The unit object is shown as text through PositionConverter, for example "Main / 3 /
            // LD", and the column cannot write an edit back.
            cn_position.Binding = new Binding("Unit") { Converter = new PositionConverter() };
            cn_condition = new MDataGridColumn() { E = Enum_MDataGridColumn.ComboBox, Width = 120 };
            cn_condition.Binding = new Binding("Cond");
            // The combo box's choices come from each row's own CondList, so different rows can
            // offer different conditions.
            cn_condition.ItemsSourceBinding = new Binding("CondList");
            cn_skipcount = new MDataGridColumn() { E = Enum_MDataGridColumn.Int, Width = 80 };
            cn_skipcount.Binding = new Binding("SkipCount");
            UI_DataGrid.Columns.Add(cn_status);
            UI_DataGrid.Columns.Add(cn_position);
            UI_DataGrid.Columns.Add(cn_condition);
            UI_DataGrid.Columns.Add(cn_skipcount);
            // This must come after the four columns are created, because IvLang writes to their
            // Header properties.
            IvLang();
        }

        object IMDockContent.Header => R.Window_Breakpoints;
        System.Windows.Media.ImageSource IMDockContent.Icon => null;

        public IProject Project
        {
            get { return (IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BreakpointListView view)
            {
                // This reads the new value through the Project property; a null project gives a
                // null ItemsSource and an empty grid.
                view.UI_DataGrid.ItemsSource = view.Project?.Breakpoints;
            }
        }

        public void ApplyConfig()
        {
            new DataGridConfigurator().ApplyConfig(UI_DataGrid);
        }

        /// <summary>
        /// Reads the window's and the columns' titles again after a language change.
        /// </summary>
        public void IvLang()
        {
            cn_status.Header = R.Breakpoint_Status;
            cn_position.Header = R.Breakpoint_Position;
            cn_condition.Header = R.Breakpoint_Condition;
            cn_skipcount.Header = R.Breakpoint_SkipCount;
            IvProp("Header");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// A unit's place: its program, its network and its instruction.
        /// </summary>
        private class PositionConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var unit = value as ILadUnit;
                // A null value, or one that is not an ILadUnit, shows as an empty cell rather than
                // failing.
                if (unit == null) return string.Empty;
                // A missing parent or type formats as empty text, so a unit with no parent and
                // type name "LD" shows " /  / LD".
                return string.Format("{0} / {1} / {2}", unit.Parent?.Parent?.Name, unit.Parent?.ID, unit.Type?.Name);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Binding.DoNothing leaves the source unchanged, so the Unit of a row is never
                // replaced from this column.
                return Binding.DoNothing;
            }
        }
    }
}
