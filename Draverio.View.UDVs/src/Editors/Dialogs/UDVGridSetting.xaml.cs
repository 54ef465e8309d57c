/*
 * Edits the row and column sizes of an IUDVGrid through two working lists. When Core becomes a
 * grid, each row and column GridLength is copied into a UDVGridSize in NewRows or NewColumns. When
 * Core moves off that grid, the counts and every size are written back from the lists, so edits
 * take effect only then. Button handlers add entries modeled on the selected or last one, remove
 * selected entries, and shift a selected block of rows by one and reselect it. UDVGridSize holds
 * one unit choice and size with change notification, and UDVAutoSize wraps the three GridUnitType
 * values with display text.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVGridSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVGridSetting : UserControl
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVGridSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        public UDVGridSetting()
        {
            this.InitializeComponent();
            // Fresh collections replace the shared metadata default List, so each control edits
            // its own rows and columns.
            NewRows = new ObservableCollection<UDVGridSize>();
            NewColumns = new ObservableCollection<UDVGridSize>();
        }
        public IUDVObject Core
        {
            get
            {
                return (IUDVObject)GetValue(CoreProperty);
            }
            set
            {
                SetValue(CoreProperty, value);
            }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVGridSetting)
                ((UDVGridSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The old grid is written back before NewRows and NewColumns are cleared and refilled from
        /// the new grid.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVGrid)
            {
                IUDVGrid core = (IUDVGrid)e.OldValue;
                // Counts are written before sizes, so the per-index loops below fill indices 0 to
                // Count-1 of the resized grid.
                core.RowCount = NewRows.Count();
                core.ColumnCount = NewColumns.Count();
                for (int i = 0; i < NewRows.Count(); i++)
                {
                    UDVGridSize one = NewRows[i];
                    // Each entry becomes a GridLength of its Size in the chosen unit; for example,
                    // Star with Size 2 gives 2*.
                    core.SetRowSize(i, new GridLength(one.Size, one.Auto.UnitType));
                }
                for (int i = 0; i < NewColumns.Count(); i++)
                {
                    UDVGridSize one = NewColumns[i];
                    core.SetColumnSize(i, new GridLength(one.Size, one.Auto.UnitType));
                }
            }
            if (e.NewValue is IUDVGrid)
            {
                IUDVGrid core = (IUDVGrid)e.NewValue;
                NewRows.Clear();
                NewColumns.Clear();
                for (int i = 0; i < core.RowCount; i++)
                {
                    GridLength h = core.GetRowSize(i);
                    UDVGridSize one = new UDVGridSize();
                    // Casting GridUnitType to int indexes AutoList, which relies on
                    // UDVAutoSize.List being in enum order: Auto 0, Pixel 1, Star 2. A 48-pixel
                    // row therefore gets the Pixel entry and Size 48.
                    one.Auto = one.AutoList[(int)h.GridUnitType];
                    one.Size = h.Value;
                    NewRows.Add(one);
                }
                for (int i = 0; i < core.ColumnCount; i++)
                {
                    GridLength w = core.GetColumnSize(i);
                    UDVGridSize one = new UDVGridSize();
                    one.Auto = one.AutoList[(int)w.GridUnitType];
                    one.Size = w.Value;
                    NewColumns.Add(one);
                }
            }
        }
        public static readonly DependencyProperty FullCoreProperty = DependencyProperty.Register("FullCore", typeof(IUDVObject), typeof(UDVGridSetting), new PropertyMetadata(null, OnPropertyChanged_FullCore));
        public IUDVObject FullCore
        {
            get
            {
                return (IUDVObject)GetValue(FullCoreProperty);
            }
            set
            {
                SetValue(FullCoreProperty, value);
            }
        }
        static private void OnPropertyChanged_FullCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVGridSetting)
                ((UDVGridSetting)d).OnFullCoreChanged(e);
        }
        protected virtual void OnFullCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty NewRowsProperty = DependencyProperty.Register("NewRows", typeof(IList<UDVGridSize>), typeof(UDVGridSetting), new PropertyMetadata(new List<UDVGridSize>(), OnPropertyChanged_NewRows));
        public IList<UDVGridSize> NewRows
        {
            get
            {
                return (IList<UDVGridSize>)GetValue(NewRowsProperty);
            }
            set
            {
                SetValue(NewRowsProperty, value);
            }
        }
        static private void OnPropertyChanged_NewRows(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVGridSetting)
                ((UDVGridSetting)d).OnNewRowsChanged(e);
        }
        protected virtual void OnNewRowsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty NewColumnsProperty = DependencyProperty.Register("NewColumns", typeof(IList<UDVGridSize>), typeof(UDVGridSetting), new PropertyMetadata(new List<UDVGridSize>(), OnPropertyChanged_NewColumns));
        public IList<UDVGridSize> NewColumns
        {
            get
            {
                return (IList<UDVGridSize>)GetValue(NewColumnsProperty);
            }
            set
            {
                SetValue(NewColumnsProperty, value);
            }
        }
        static private void OnPropertyChanged_NewColumns(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVGridSetting)
                ((UDVGridSetting)d).OnNewColumnsChanged(e);
        }
        protected virtual void OnNewColumnsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        private void BN_RowAdd_Click(object sender, RoutedEventArgs e)
        {
            // The new row copies the selected row's unit and size, or the last row's when nothing
            // is selected. With an empty list it falls back to 32 pixels, since AutoList[1] is
            // Pixel.
            UDVGridSize template = (DG_Rows.SelectedItem as UDVGridSize) ?? NewRows.LastOrDefault();
            UDVGridSize one = new UDVGridSize();
            if (template != null)
            {
                one.Auto = template.Auto;
                one.Size = template.Size;
            }
            else
            {
                one.Auto = one.AutoList[1];
                one.Size = 32;
            }
            NewRows.Add(one);
        }
        private void BN_RowRemove_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is removed while the list holds one row or fewer; otherwise every selected
            // UDVGridSize is taken out.
            if (NewRows.Count() <= 1)
                return;
            if (DG_Rows.SelectedItems == null)
                return;
            // The selection is copied to an array first, because removing rows from the bound list
            // can change the selected items while they are being enumerated.
            foreach (object o1 in DG_Rows.SelectedItems.ToArray())
            {
                UDVGridSize one = o1 as UDVGridSize;
                if (one != null)
                    NewRows.Remove(one);
            }
        }
        /// <summary>
        /// Moves the row above the selected block to just after it. With row 3 selected, item 2
        /// is removed and reinserted at index 3, so the selected item is now at 2.
        /// </summary>
        private void BN_RowUp_Click(object sender, RoutedEventArgs e)
        {
            int row = DG_Rows.SelectedRow;
            // count is used as the number of selected rows starting at row; 0 means nothing is
            // selected.
            int count = DG_Rows.SelectedRect.H;
            if (count == 0)
                return;
            // A block already at the top, or one starting past the end of the list, is not moved.
            if (row <= 0)
                return;
            if (row >= NewRows.Count())
                return;
            UDVGridSize one = NewRows[row - 1];
            NewRows.RemoveAt(row - 1);
            // After the removal, inserting at row+count-1 puts the displaced item just below the
            // block. For example, with rows 3 and 4 selected in six rows (row 3, count 2), item 2
            // moves to index 4 and the block now spans 2 to 3.
            NewRows.Insert(row + count - 1, one);
            // The selection is rebuilt over the block's new span, row-1 to row+count-2.
            DG_Rows.Select(0, row - 1);
            DG_Rows.Multi(1, row + count - 2);
        }
        /// <summary>
        /// Moves the row below the selected block in front of it. With row 2 selected, item 3
        /// is reinserted at index 2, so the selected item is now at 3.
        /// </summary>
        private void BN_RowDown_Click(object sender, RoutedEventArgs e)
        {
            int row = DG_Rows.SelectedRow;
            int count = DG_Rows.SelectedRect.H;
            if (count == 0)
                return;
            if (row < 0)
                return;
            // When row+count reaches the end of the list, no row exists below the block, as with
            // rows 4 and 5 selected out of six.
            if (row + count >= NewRows.Count())
                return;
            UDVGridSize one = NewRows[row + count];
            NewRows.RemoveAt(row + count);
            // For example, with rows 2 and 3 selected in six rows, item 4 is removed and inserted
            // at 2. The block moves to 3 and 4, the span the two selection calls below cover,
            // row+1 to row+count.
            NewRows.Insert(row, one);
            DG_Rows.Select(0, row + 1);
            DG_Rows.Multi(1, row + count);
        }
        private void BN_ColumnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Columns use the same template rule as rows: the selected column, otherwise the last
            // one, otherwise 32 pixels.
            UDVGridSize template = (DG_Columns.SelectedItem as UDVGridSize) ?? NewColumns.LastOrDefault();
            UDVGridSize one = new UDVGridSize();
            if (template != null)
            {
                one.Auto = template.Auto;
                one.Size = template.Size;
            }
            else
            {
                one.Auto = one.AutoList[1];
                one.Size = 32;
            }
            NewColumns.Add(one);
        }
        private void BN_ColumnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Columns use the same one-entry guard and array snapshot as row removal.
            if (NewColumns.Count() <= 1)
                return;
            if (DG_Columns.SelectedItems == null)
                return;
            foreach (object o1 in DG_Columns.SelectedItems.ToArray())
            {
                UDVGridSize one = o1 as UDVGridSize;
                if (one != null)
                    NewColumns.Remove(one);
            }
        }
        private void BN_ColumnUp_Click(object sender, RoutedEventArgs e)
        {

        }
        private void BN_ColumnDown_Click(object sender, RoutedEventArgs e)
        {

        }
    }
    /// <summary>
    /// Editable copy of one row or column definition that raises PropertyChanged when Auto or Size
    /// change. A new instance starts as Pixel with Size 0.
    /// </summary>
    public class UDVGridSize : INotifyPropertyChanged
    {
        private UDVAutoSize auto = UDVAutoSize.List[1];
        private double size;
        public UDVAutoSize Auto
        {
            get
            {
                return auto;
            }
            set
            {
                _SetAuto(value);
            }
        }
        /// <summary>
        /// Every item returns the same shared UDVAutoSize.List, so Auto values picked from it are
        /// the same instances across all rows and columns.
        /// </summary>
        public IList<UDVAutoSize> AutoList
        {
            get
            {
                return UDVAutoSize.List;
            }
        }
        public double Size
        {
            get
            {
                return size;
            }
            set
            {
                _SetSize(value);
            }
        }

        public bool IsAuto { get { return Auto?.UnitType == System.Windows.GridUnitType.Auto; } }
        /// <summary>
        /// Text from App.LS under this key, or null when that lookup gives null.
        /// </summary>
        public string AutoText { get { return App.LS["UDV.Grid.UnitType.Auto"]?.ToString(); } }
        /// <summary>
        /// For Auto entries SizeText shows AutoText instead of the number: an Auto row with Size 1
        /// shows AutoText, while a Pixel row with Size 32 shows 32.
        /// </summary>
        public string SizeText { get { return IsAuto ? AutoText : Size.ToString(); } }

        #region [ Func ]
        /// <summary>
        /// IsAuto and SizeText are derived from Auto, so their notifications are raised along with
        /// it. _SetSize below raises only Size and SizeText.
        /// </summary>
        protected void _SetAuto(UDVAutoSize value)
        {
            this.auto = value;
            IvProp("Auto");
            IvProp("IsAuto");
            IvProp("SizeText");
        }
        protected void _SetSize(double value)
        {
            this.size = value;
            IvProp("Size");
            IvProp("SizeText");
        }
        #endregion
        #region [ PropertyChanged ]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
    /// <summary>
    /// One entry per GridUnitType. List order Auto, Pixel, Star matches the enum values 0, 1 and 2,
    /// which both the int cast in OnCoreChanged and the AutoList[1] Pixel default rely on.
    /// </summary>
    public class UDVAutoSize
    {
        public static readonly List<UDVAutoSize> List = new List<UDVAutoSize>()
        {
            new UDVAutoSize(GridUnitType.Auto),
            new UDVAutoSize(GridUnitType.Pixel),
            new UDVAutoSize(GridUnitType.Star),
        };
        private GridUnitType unittype;
        public UDVAutoSize(GridUnitType _unittype)
        {
            this.unittype = _unittype;
        }
        public override string ToString()
        {
            // Display text comes from App.LS under a key ending in the enum name, for example
            // UDV.Grid.UnitType.Star, and is null when that lookup gives null.
            return App.LS["UDV.Grid.UnitType." + unittype]?.ToString();
        }
        public GridUnitType UnitType { get { return this.unittype; } }
    }
}
