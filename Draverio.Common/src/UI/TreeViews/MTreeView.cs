using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A virtualised tree: the rows of Core (its visible nodes, counted by MTreeCore.Count) are
    /// laid out by an MVirStack through an MTreeScanner, one MTreeItemView a row. Dict finds the
    /// node of a data object. While IsFreeze is set, changes to the nodes do not rebuild the rows;
    /// clearing it rebuilds them once.
    /// </summary>
    public class MTreeView : UserControl
    {
        /// <summary>
        /// Width of one indent step and of the expand and data icons.
        /// </summary>
        public static double IconWidth = 16;

        private readonly MVirStack stack;

        public MTreeView()
        {
            Dict = new Dictionary<IMTreeCoreData, MTreeCore>();
            Core = new MTreeCore(this);
            Scanner = new MTreeScanner(this, Core);
            stack = new MVirStack();
            Content = stack;
            stack.ItemProvider = Scanner;
            Focusable = true;
        }

        public MTreeCore Core { get; private set; }

        public MTreeScanner Scanner { get; private set; }

        public IDictionary<IMTreeCoreData, MTreeCore> Dict { get; private set; }

        /// <summary>
        /// The node that holds the data, or null.
        /// </summary>
        public MTreeCore this[IMTreeCoreData data]
        {
            get
            {
                MTreeCore core;
                return data != null && Dict.TryGetValue(data, out core) ? core : null;
            }
        }

        /// <summary>
        /// Brushes the rows read by slot (route lines, node marks, button highlight); a missing
        /// slot falls back to the row's own default.
        /// </summary>
        public IList<Brush> BrushList { get; set; }

        /// <summary>
        /// Scrolls the row of the node into view (its ancestors are taken as expanded).
        /// </summary>
        public void ScrollIntoView(MTreeCore core)
        {
            if (core != null) stack.ScrollIntoView(0, core.GetListIndex());
        }

        public Brush GetBrushListItem(int id)
        {
            if (BrushList == null || id < 0 || id >= BrushList.Count) return null;
            return BrushList[id];
        }

        public bool IsRootIgnore
        {
            get { return Scanner.IsRootIgnore; }
            set
            {
                Scanner.IsRootIgnore = value;
                if (!IsFreeze) Scanner.Update();
            }
        }

        private bool isfreeze;
        public bool IsFreeze
        {
            get { return isfreeze; }
            set
            {
                if (isfreeze == value) return;
                isfreeze = value;
                if (!isfreeze) Scanner.Update();
            }
        }

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(nameof(ItemHeight), typeof(double), typeof(MTreeView), new PropertyMetadata(20d, OnPropertyChanged_ItemHeight));
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        private static void OnPropertyChanged_ItemHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTreeView v && !v.IsFreeze) v.Scanner.Update();
        }

        /// <summary>
        /// The selected node. Setting it moves the selection mark, tells the node's data
        /// (IvSelect) and raises Selected, or UnselectedAll for null.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(MTreeCore), typeof(MTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertyChanged_SelectedItem));
        public MTreeCore SelectedItem { get => (MTreeCore)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTreeView v) v.OnSelectedItemChanged((MTreeCore)e.OldValue, (MTreeCore)e.NewValue);
        }
        protected virtual void OnSelectedItemChanged(MTreeCore olditem, MTreeCore newitem)
        {
            if (olditem != null)
            {
                olditem.IsSelected = false;
                Changed?.Invoke(this, new MTreeViewEventArgs(Enum_MTreeViewEvent.Unselected, olditem));
            }
            if (newitem == null)
            {
                Changed?.Invoke(this, new MTreeViewEventArgs(Enum_MTreeViewEvent.UnselectedAll, null));
                return;
            }
            newitem.IsSelected = true;
            newitem.Data?.IvSelect();
            Changed?.Invoke(this, new MTreeViewEventArgs(Enum_MTreeViewEvent.Selected, newitem));
        }

        public event MTreeViewEventHandler Changed;

        /// <summary>
        /// The data of the selected nodes (the tree selects one node at a time).
        /// </summary>
        public IEnumerable<IMTreeCoreData> SelectedItems
        {
            get { return SelectedItem?.Data != null ? new IMTreeCoreData[] { SelectedItem.Data } : new IMTreeCoreData[0]; }
        }

        /// <summary>
        /// Starts renaming the selected node, as F2 does.
        /// </summary>
        public void Rename()
        {
            SelectedItem?.View?.BeginRename();
        }

        /// <summary>
        /// Rebuilds the rows from the nodes.
        /// </summary>
        public void Update()
        {
            Scanner.Update();
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == System.Windows.Input.Key.Enter && SelectedItem?.Data != null)
            {
                SelectedItem.Data.IvKeyEnter();
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.F2 && SelectedItem?.View != null)
            {
                SelectedItem.View.BeginRename();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Redraws the route lines and expand marks of the rows shown, after BrushList changed.
        /// </summary>
        public void InvalidateRouteIcons()
        {
            InvalidateRouteIcons(stack);
        }
        private static void InvalidateRouteIcons(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is MTreeItemView view) view.UpdateExpand();
                else InvalidateRouteIcons(child);
            }
        }
    }
}
