/*
 * Lays out the occupancy states of one or all value types as a grid of cells and, on double-click,
 * jumps to the matching row of the interaction list. InteractionOccupiedItem is one cell: a
 * reference to an occupancy table plus an address. InteractionOccupiedList and
 * InteractionOccupiedAllList index those tables by row, keeping only rows with at least one state
 * other than None, and QListFace wraps them for binding. InteractionOccupiedExcel picks the list
 * and the visible grid from the type of Core, and NavigateTo switches the parent window to its
 * list tab before searching it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Win32;

using System.Windows;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using Draverio.Extensions;

using AV = Draverio.View.Mains.ValLists.ValElems;

namespace Draverio.View.Mains.ValLists.Interactions {
    /// <summary>
    /// One cell of an occupancy grid. A default value has a null core and shows as "×".
    /// </summary>
    public struct InteractionOccupiedItem {

        InteractionOccupied core;
        int address;

        public InteractionOccupiedItem(InteractionOccupied _core, int _address) {
            this.core = _core;
            this.address = _address;
        }
        public override string ToString() {
            if (core == null) return string.Empty;
            return $"{core.ValType}{core.ValType.I2S(address)}";
        }

        public override bool Equals(object obj) {
            if (!(obj is InteractionOccupiedItem)) return false;
            InteractionOccupiedItem item = (InteractionOccupiedItem)obj;

            // Two cells are equal when neither has a table, or when both refer to the very same
            // table object and share the address. The table's own Equals is not used.
            if (this.core == null && item.core == null) return true;
            if (this.core == null && item.core != null) return false;
            if (this.core != null && item.core == null) return false;
            if (this.core != null && item.core != null && !ReferenceEquals(this.core, item.core)) return false;

            if (this.address != item.address) return false;

            return true;
        }
        public override int GetHashCode() {
            if (core == null) return 0;
            // XOR of the table's hash and the address. Cells with no table all hash to 0, matching
            // the null case in Equals.
            return core.GetHashCode() ^ address.GetHashCode();
        }
        public static bool operator ==(InteractionOccupiedItem item0, InteractionOccupiedItem item1) {
            return item0.Equals(item1);
        }
        public static bool operator !=(InteractionOccupiedItem item0, InteractionOccupiedItem item1) {
            return !item0.Equals(item1);
        }

        public IInteractionOccupied Core { get { return core; } }
        public int Address { get { return address; } }
        public string Value {
            get {
                return GetString(0);
            }
        }
        /// <summary>
        /// None shows as a blank and Disable as "×". Any other state shows its enum name.
        /// NavigateTo relies on these exact strings.
        /// </summary>
        public string GetString(Enum_InteractionOccupied e) {
            if (e == Enum_InteractionOccupied.None) return " ";
            if (e == Enum_InteractionOccupied.Disable) return "×";
            return e.ToString();
        }
        /// <summary>
        /// Reads the state at address + delta. With delta 0 this is the cell's own state, which
        /// Value shows.
        /// </summary>
        public string GetString(int delta) {
            if (core == null) return "×";
            return GetString(core[address + delta]);
        }
    }
    /// <summary>
    /// Row view of one table: each row is NBase cells wide, and rows whose cells are all None are
    /// left out. With NBase 8, addresses 0–7 all None and one used address in 8–15, starts is [8]
    /// and Count is 8.
    /// </summary>
    public class InteractionOccupiedList : IQList<InteractionOccupiedItem> {
        InteractionOccupied core;
        int width;

        List<int> starts;
        public InteractionOccupiedList(InteractionOccupied _core) {
            this.core = _core;
            this.width = _core.ValType.NBase;
            this.starts = new List<int>();
            // Scans one row at a time. The inner loop stops at the first non-None cell, so a j
            // below i + width means the row is kept.
            for (int i = 0; i < core.Count; i += width) {
                int j = i;
                for (; j < i + width; j++) {
                    if (core[j] != Enum_InteractionOccupied.None) break;
                }
                if (j < i + width) {
                    starts.Add(i);
                }
            }
        }

        public InteractionOccupied Core { get { return core; } }
        public int Count { get { return starts.Count() * width; } }
        /// <summary>
        /// Maps a flat index to a cell: the row is id / width and the column is id % width. With
        /// starts [8, 24] and width 8, id 10 gives row 1, column 2, address 26. An index past the
        /// last row returns the default cell.
        /// </summary>
        public InteractionOccupiedItem this[int id] {
            get {
                int i = id / width;
                int j = id % width;
                if (i < 0 || i >= starts.Count()) {
                    return default(InteractionOccupiedItem);
                }
                return new InteractionOccupiedItem(core, starts[i] + j);
            }
        }
    }
    /// <summary>
    /// Row view across every part of an InteractionOccupiedAll. The grid is 10 cells wide, while
    /// each part's rows follow its own NBase, so a row from a part with NBase 8 fills 8 cells and
    /// leaves 2 padding cells.
    /// </summary>
    public class InteractionOccupiedAllList : IQList<InteractionOccupiedItem> {
        InteractionOccupiedAll core;
        int width;

        /// <summary>
        /// Where a kept row begins: its table, its first address and how many real cells it has.
        /// </summary>
        public struct StartPosition {
            public InteractionOccupied Core;
            public int Index;
            public int Count;
        }
        List<StartPosition> starts;
        public InteractionOccupiedAllList(InteractionOccupiedAll _core) {
            this.core = _core;
            this.width = 10;
            this.starts = new List<StartPosition>();
            foreach (InteractionOccupied part in core.Parts) {
                // This local width is the part's radix and hides the grid width field of 10 during
                // the scan.
                int width = part.ValType.NBase;
                for (int i = 0; i < part.Count; i += width) {
                    int j = i;
                    for (; j < i + width; j++) {
                        if (part[j] != Enum_InteractionOccupied.None) break;
                    }
                    if (j < i + width) {
                        StartPosition start;
                        start.Core = part;
                        start.Index = i;
                        start.Count = width;
                        starts.Add(start);
                    }
                }
            }
        }

        public InteractionOccupiedAll Core { get { return core; } }
        public int Count { get { return starts.Count() * width; } }
        public InteractionOccupiedItem this[int id] {
            get {
                int i = id / width;
                int j = id % width;
                // Uses the same row and column split as the single-table list, but with width 10.
                // For an 8-cell row, id 19 gives row 1, column 9, which is past Count and yields a
                // cell with no table, shown as "×".
                if (i < 0 || i >= starts.Count()) {
                    return default(InteractionOccupiedItem);
                }
                StartPosition start = starts[i];
                if (j >= start.Count) {
                    return new InteractionOccupiedItem(null, 0);
                }
                return new InteractionOccupiedItem(start.Core, start.Index + j);
            }
        }
    }

    /// <summary>
    /// InteractionOccupiedExcel.xaml 的互動邏輯
    /// </summary>
    public partial class InteractionOccupiedExcel : System.Windows.Controls.UserControl {

        public InteractionOccupiedExcel() {
            this.InitializeComponent();
        }

        #region 依賴屬性

        public IInteractionOccupied Core {
            get { return (IInteractionOccupied)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                nameof(Core),
                typeof(IInteractionOccupied),
                typeof(InteractionOccupiedExcel),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is InteractionOccupiedExcel)
                ((InteractionOccupiedExcel)d).OnCoreChanged(e);
        }
        /// <summary>
        /// InteractionOccupiedAll is tested before InteractionOccupied, so a Core matching both
        /// takes the all-types branch with the 10-wide grid.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (Core is InteractionOccupiedAll) {
                QListFace<InteractionOccupiedItem> list = new QListFace<InteractionOccupiedItem>(new InteractionOccupiedAllList((InteractionOccupiedAll)Core));
                BD_Mask.Visibility = Visibility.Collapsed;
                LG_10.Visibility = Visibility.Visible;
                LG_8.Visibility = Visibility.Collapsed;
                List = list;
                return;
            }

            // For a single table, the grid matching its radix is shown. NBase 10 shows LG_10,
            // NBase 8 shows LG_8, and any other radix leaves both hidden.
            if (Core is InteractionOccupied) {
                InteractionOccupied core = (InteractionOccupied)Core;
                QListFace<InteractionOccupiedItem> list = new QListFace<InteractionOccupiedItem>(new InteractionOccupiedList(core));
                BD_Mask.Visibility = core == null ? Visibility.Visible : Visibility.Collapsed;
                LG_10.Visibility = core?.ValType?.NBase == 10 ? Visibility.Visible : Visibility.Collapsed;
                LG_8.Visibility = core?.ValType?.NBase == 8 ? Visibility.Visible : Visibility.Collapsed;
                List = list;
                return;
            }

            // Null or any other IInteractionOccupied gives an empty list, shows the mask and hides
            // both grids.
            this.List = new List<InteractionOccupiedItem>();
            BD_Mask.Visibility = Visibility.Visible;
            LG_10.Visibility = Visibility.Collapsed;
            LG_8.Visibility = Visibility.Collapsed;
        }

        public IList<InteractionOccupiedItem> List {
            get { return (IList<InteractionOccupiedItem>)GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }
        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register(
                nameof(List),
                typeof(IList<InteractionOccupiedItem>),
                typeof(InteractionOccupiedExcel),
                new PropertyMetadata(new List<InteractionOccupiedItem>(), OnPropertyChanged_List));
        static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is InteractionOccupiedExcel)
                ((InteractionOccupiedExcel)d).OnListChanged(e);
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e) {
        }

        #endregion

        /// <summary>
        /// Double-clicks made without a cell selected are ignored.
        /// </summary>
        private void LG_10_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (!(LG_10.SelectedItem is InteractionOccupiedItem)) {
                return;
            }
            NavigateTo((InteractionOccupiedItem)LG_10.SelectedItem);
        }

        private void LG_8_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (!(LG_8.SelectedItem is InteractionOccupiedItem)) {
                return;
            }
            NavigateTo((InteractionOccupiedItem)LG_8.SelectedItem);
        }

        /// <summary>
        /// Skips blank (None), "×" (disabled or padding) and table-less cells, and does nothing
        /// outside an InteractionWindow. Otherwise it selects the list tab and looks up the row
        /// later.
        /// </summary>
        private void NavigateTo(InteractionOccupiedItem item) {
            if (string.IsNullOrWhiteSpace(item.Value)) {
                return;
            }
            if (item.Value == "×") {
                return;
            }
            if (item.Core == null) {
                return;
            }

            InteractionWindow interaction = this.FindAncestor<InteractionWindow>();
            if (interaction == null) {
                return;
            }
            InteractionItemExcel excel = interaction.UI_Items;
            interaction.SelectedTab = interaction.TabList.FirstOrDefault(_tab => _tab.E == Enum_InteractionTabItem.List);

            // The 200 ms wait runs off the UI thread, so the tab change can be processed before
            // the search and selection run back on the dispatcher.
            Task.Factory.StartNew(() => {
                Thread.Sleep(200);

                // 直接用 TYPE 和位址鎖定單行
                Dispatcher.Invoke(() => {
                    // The first row whose value has the cell's base type and covers its address
                    // wins. A 4-byte value covers two addresses, so Idx 100 matches addresses 100
                    // and 101; any other size matches only address 100.
                    IInteractionItem line = excel.List.FirstOrDefault(_item => {
                        IValStore val = _item.LadVal?.Store;
                        if (val == null) return false;
                        if (val.Bas.E != item.Core.ValType.E) return false;
                        if (val.Dat.SizeOf == 4) {
                            if (item.Address < val.Idx || item.Address > val.Idx + 1) return false;
                        } else {
                            if (item.Address != val.Idx) return false;
                        }
                        return true;
                    });
                    // If no row matches, the tab is still switched but nothing is selected.
                    if (line != null) {
                        excel.UI_DataGrid.SelectedItem = line;
                        excel.UI_DataGrid.SelectIntoCenter();
                    }
                    return;
                });
            });
        }
    }
}
