/*
 * Lists the input or output ports of a base IO core as a two-column grid of name cells and value
 * cells, one 22-pixel row per port. A change to Core or IO runs ResetItems, which filters the
 * module's ports by direction and assigns a new list to Items. The Items callback then tears down
 * the old cells and builds new ones. Clicking a cell sets SelectedIndex to that cell's ID, which
 * marks both cells of the row as selected and moves the "..." button onto that row. The button
 * opens a MappedPortDialog with the selected port as its data context.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using Draverio.Common.UI;
using Draverio.View.MotionControls.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCPortListView : 端口列表视图
    /// </summary>
    public partial class MCPortListView : UserControl
    {
        /// <summary>
        /// Cells are kept in row order, so index i in each list matches Items[i] and the cell's ID.
        /// </summary>
        private List<MCPortShowNameView> shownames = new List<MCPortShowNameView>();
        private List<MCPortShowValueView> showvalues = new List<MCPortShowValueView>();
        /// <summary>
        /// The splitter and the more button are reused on every rebuild. Clearing the grid's
        /// children removes them, and OnItemsChanged adds them back.
        /// </summary>
        private GridSplitter gridsplitter = new GridSplitter() { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Right, Width = 16, Background = Brushes.Transparent, };
        private MButton bn_more = new MButton() { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Right, Width = 60, Height = double.NaN, Content = "...", };
        /// <summary>
        /// A single dialog instance is reused, and only its DataContext changes from click to
        /// click.
        /// </summary>
        private MappedPortDialog portdialog = new MappedPortDialog();

        /// <summary>
        /// 构造函数
        /// </summary>
        public MCPortListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 是指示输入还是输出
        /// </summary>
        public MCPortIO IO
        {
            get { return (MCPortIO)GetValue(IOProperty); }
            set { SetValue(IOProperty, value); }
        }
        /// <summary>
        /// Defaults to Input. Changing the direction rebuilds the rows through ResetItems.
        /// </summary>
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(MCPortIO), typeof(MCPortListView), new PropertyMetadata(MCPortIO.Input, OnPropertyChanged_IO));
        private static void OnPropertyChanged_IO(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortListView)?.OnIOChanged(e); }
        /// <summary>
        /// IO改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnIOChanged(DependencyPropertyChangedEventArgs e)
        {
            ResetItems();
        }
        /// <summary>
        /// 核心
        /// </summary>
        public IBaseIO Core
        {
            get { return (IBaseIO)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IBaseIO), typeof(MCPortListView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortListView)?.OnCoreChanged(e); }
        /// <summary>
        /// Core改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            ResetItems();
        }
        /// <summary>
        /// 条目
        /// </summary>
        public IList<IHardwarePort> Items
        {
            get { return (IList<IHardwarePort>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        /// <summary>
        /// The change callback fires only when a different list object is assigned, not when a list
        /// is changed in place. ResetItems therefore always assigns a fresh list.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IList<IHardwarePort>), typeof(MCPortListView), new PropertyMetadata(new List<IHardwarePort>(), OnPropertyChanged_Items));
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortListView)?.OnItemsChanged(e); }
        /// <summary>
        /// Items改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // Old cells are unhooked, and their Core and ID are reset, before the grid is cleared.
            // This stops a released cell from still pointing at a port or changing the selection.
            if (e.OldValue is IList<IHardwarePort>)
            {
                foreach (var n in shownames)
                {
                    n.MouseDown -= OnShowNameMouseDown;
                    n.Core = null;
                    n.ID = -1;
                }

                foreach (var v in showvalues)
                {
                    v.MouseDown -= OnShowValueMouseDown;
                    v.Core = null;
                    v.ID = -1;
                }

                shownames.Clear();
                showvalues.Clear();

                // Clearing Children also removes the shared splitter and more button. Clearing
                // RowDefinitions lets row i be recreated at index i.
                GD_Items.Children.Clear();
                GD_Items.RowDefinitions.Clear();

                // Removing before the add below keeps a single Click subscription across rebuilds.
                bn_more.Click -= BN_More_Click;

                // When the selection was not already -1, this runs OnSelectedIndexChanged. That
                // method finds the cell lists empty at this point and collapses the more button.
                SelectedIndex = -1;
            }

            if (e.NewValue is IList<IHardwarePort>)
            {
                var ls = (IList<IHardwarePort>)e.NewValue;

                // Cell i gets ID i, which matches the port's index in the new list. For a list of
                // 3 ports, rows 0 to 2 are created, with name cells in column 0 and value cells in
                // column 1.
                for (int i = 0; i < ls.Count(); i++)
                {
                    IHardwarePort p = ls[i];

                    var shownameview = new MCPortShowNameView();
                    var showvalueview = new MCPortShowValueView();
                    var row = new RowDefinition();

                    shownameview.Core = p;
                    shownameview.ID = i;

                    shownameview.MouseDown += OnShowNameMouseDown;

                    showvalueview.Core = p;
                    showvalueview.ID = i;

                    showvalueview.MouseDown += OnShowValueMouseDown;

                    row.Height = new GridLength(22, GridUnitType.Pixel);

                    Grid.SetRow(shownameview, i);
                    Grid.SetRow(showvalueview, i);
                    Grid.SetColumn(showvalueview, 1);

                    shownames.Add(shownameview);
                    showvalues.Add(showvalueview);

                    GD_Items.RowDefinitions.Add(row);
                    GD_Items.Children.Add(shownameview);
                    GD_Items.Children.Add(showvalueview);
                }

                // The splitter spans every row. With an empty list the span is left alone, because
                // WPF does not accept a row span of 0; the splitter is still added.
                if (ls.Count() > 0)
                    Grid.SetRowSpan(gridsplitter, ls.Count());
                GD_Items.Children.Add(gridsplitter);

                // The button stays hidden until a row is selected.
                bn_more.Visibility = Visibility.Collapsed;

                bn_more.Click += BN_More_Click;

                Grid.SetColumn(bn_more, 1);
                GD_Items.Children.Add(bn_more);
            }
        }
        /// <summary>
        /// 选定的索引
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(MCPortListView), new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));
        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortListView)?.OnSelectedIndexChanged(e); }
        /// <summary>
        /// SelectedIndex改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnSelectedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old index is deselected only if it is 0 or above and still inside the rebuilt
            // cell lists. After a rebuild the lists may be shorter than before.
            if (e.OldValue is int)
            {
                int i = (int)e.OldValue;

                if(i >= 0)
                {
                    if (i < shownames.Count())
                        shownames[i].IsSelected = false;

                    if (i < showvalues.Count())
                        showvalues[i].IsSelected = false;
                }
            }
            if (e.NewValue is int)
            {
                int i = (int)e.NewValue;

                if(i >= 0)
                {
                    if (i < shownames.Count())
                        shownames[i].IsSelected = true;

                    if (i < showvalues.Count())
                        showvalues[i].IsSelected = true;

                    // The button is enabled only for an editable port. When nothing is selected,
                    // its enabled state keeps its last value, but the button is collapsed.
                    if (i < Items.Count)
                        bn_more.IsEnabled = Items[i].IsEditable;
                }
            }

            // SelectedIndex equals e.NewValue here. The button takes column 1 of the selected row
            // and is drawn over the value cell, because it was added to the grid after the cells.
            if (SelectedIndex >= 0)
                Grid.SetRow(bn_more, SelectedIndex);
            bn_more.Visibility = SelectedIndex >= 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 重置条目
        /// </summary>
        protected void ResetItems()
        {
            // A null core or a non-module core still gets a new empty list. Because it is a new
            // object, the grid is rebuilt and cleared.
            if (!(Core is ILocalPortsModule))
            {
                Items = new List<IHardwarePort>();
                return;
            }

            var hard = Core as ILocalPortsModule;

            var port = new List<IHardwarePort>();

            // Ports keep the module's order. IO Input keeps ports whose IsInput is true, and IO
            // Output keeps the rest.
            foreach (var p in hard.Ports)
            {
                if (p.IsInput && IO == MCPortIO.Input)
                    port.Add(p);
                if (!p.IsInput && IO == MCPortIO.Output)
                    port.Add(p);
            }
            
            // Assigning the new list starts the rebuild in OnItemsChanged.
            Items = port;
        }

        private void OnShowNameMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is MCPortShowNameView))
                return;

            MCPortShowNameView v = sender as MCPortShowNameView;

            // A cell's ID is its row index, so either cell of a row selects the same index.
            // Clicking the row that is already selected raises no change.
            SelectedIndex = v.ID;
        }

        private void OnShowValueMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is MCPortShowValueView))
                return;

            MCPortShowValueView v = sender as MCPortShowValueView;

            SelectedIndex = v.ID;
        }

        private void BN_More_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex < 0)
                return;
            // Items may have been replaced since the selection was made, so both bounds are
            // checked again before indexing.
            if (SelectedIndex >= Items.Count())
                return;

            IHardwarePort port = Items[SelectedIndex];

            // The port becomes the dialog's data context, and the same dialog object is handed to
            // App.MW.DialogEnter on every click.
            portdialog.DataContext = port;

            App.MW.DialogEnter(portdialog);
        }
    }
}
