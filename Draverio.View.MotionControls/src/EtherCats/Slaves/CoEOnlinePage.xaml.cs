/*
 * Shows an EtherCAT slave's CoE object items in a data grid as a two-level tree and lets the user
 * edit writable items. When Core changes, OnCoreChanged sorts the items using CoEOnlineTree's
 * ordering, groups items that share an Index under one parent node, and hands the tree root to the
 * grid through MDataGridTreeSupport. A left double-click on a row that is not read-only passes
 * that row's item to one reused SetObjectValueDialog, and its Yes handler writes the entered value
 * back to the item. CoEOnlineTree is the data held by each node: it exposes the item, supplies the
 * row header and the sort order, and refuses drag and drop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Draverio.View.MotionControls.Dialogs;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// CoEOnlinePage.xaml の相互作用ロジック
    /// </summary>
    public partial class CoEOnlinePage : UserControl
    {
        /// <summary>
        /// Created on the first edit and reused afterwards; its Core holds the item being edited
        /// from the moment the dialog opens until its Yes event.
        /// </summary>
        private SetObjectValueDialog setvaluedialog;

        public CoEOnlinePage()
        {
            InitializeComponent();
        }

        //========================================================================================================================
        // 依存関係

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(IEtherCatSlave), typeof(CoEOnlinePage),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        /// <summary>マシンを設定・取得します。</summary>
        public IEtherCatSlave Core {
            get { return (IEtherCatSlave)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback registered in the metadata; it sends every change of Core, including
            // a change to null, to the instance's virtual handler.
            if (d is CoEOnlinePage) ((CoEOnlinePage)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The root carries a CoEOnlineTree with no item, so its header is an empty string;
            // with a null Core the grid gets only this empty root and the previous rows disappear.
            var _root = new MTreeCore(null);
            _root.Data = new CoEOnlineTree(null);

            if (Core != null) {
                // _dict0 counts the items for each Index, _dict1 holds the item that stands for
                // each Index, and _ndict keeps the group node already created for an Index.
                var _dict0 = new Dictionary<HexDecValue, int>();
                var _dict1 = new Dictionary<HexDecValue, IObjectItemWrapper>();
                var _ndict = new Dictionary<HexDecValue, MTreeCore>();
                var _list = Core.ObjectItems.ToList();
                // Each comparison wraps both items in temporary CoEOnlineTree nodes to reuse their
                // CompareTo: Index ascending, then within one Index the item without SubIndex
                // first, followed by ascending SubIndex.
                _list.Sort((item0, item1) => {
                    var _tree0 = new CoEOnlineTree(item0);
                    var _tree1 = new CoEOnlineTree(item1);
                    return _tree0.CompareTo(_tree1);
                });
                foreach (var item in _list) {
                    if (!_dict0.ContainsKey(item.Index)) _dict0.Add(item.Index, 1);
                    else _dict0[item.Index]++;

                    // The representative is the item without SubIndex if one exists, otherwise the
                    // one with the smallest SubIndex; for example, from items 0x1018, 0x1018:1 and
                    // 0x1018:2 the plain 0x1018 is chosen.
                    if (!_dict1.ContainsKey(item.Index)) {
                        _dict1.Add(item.Index, item);
                    }
                    else if (!item.SubIndex.HasValue) {
                        _dict1[item.Index] = item;
                    }
                    else if (_dict1[item.Index].SubIndex.HasValue) {
                        if (item.SubIndex.Value.Value < _dict1[item.Index].SubIndex.Value.Value) {
                            _dict1[item.Index] = item;
                        }
                    }
                }

                foreach (var item in _list) {
                    var _tree = new CoEOnlineTree(item);

                    MTreeCore _ntree = null;
                    // An Index shared by two or more items becomes a group node whose data is the
                    // representative; an Index with a single item goes directly under the root.
                    if (_dict0.ContainsKey(item.Index) && _dict0[item.Index] >= 2) {
                        if (!_ndict.TryGetValue(item.Index, out _ntree)) {
                            var _data = new CoEOnlineTree(_dict1[item.Index]);
                            _ntree = _root.Add(_data);
                            _ndict.Add(item.Index, _ntree);
                        }
                        // Comparing by reference keeps the representative from also showing up as
                        // its own child, so 0x1018:1 and 0x1018:2 end up under the 0x1018 node.
                        if (item != _dict1[item.Index]) {
                            _ntree.Add(_tree);
                        }
                    }
                    else {
                        _root.Add(_tree);
                    }
                }
            }

            var _data_group = new MDataGridTreeSupport(_root);
            this.DG_ObjectItems.ItemsSource = _data_group;
        }

        private void MDataGridColumn_MouseDown(object sender, MDataGridControlGroupEventArgs<System.Windows.Input.MouseButtonEventArgs> e)
        {
            // A row is a node of the grid's tree, whose data holds the object item.
            var _data = ((e.Data as MTreeCore)?.Data as CoEOnlineTree)?.Data;
            // Only a left double-click on a row that carries an object item goes further; group
            // nodes carry their representative item, so they can be edited too.
            if (e.InternalEvent.ChangedButton == System.Windows.Input.MouseButton.Left
            && e.InternalEvent.ClickCount == 2
            && _data != null)
            {
                // Read-only items are ignored; an item with any other access flag opens the
                // dialog.
                if (_data.Access != Access_Flag.RO) {
                    if (setvaluedialog == null) {
                        setvaluedialog = new SetObjectValueDialog();
                        // The Yes handler is subscribed only once, when the dialog is first
                        // created, so repeated edits do not add more handlers.
                        setvaluedialog.Yes += SetObjectValueDialog_Yes;
                    }
                    // Pointing the shared dialog's Core at this item decides which item the next
                    // Yes writes to.
                    setvaluedialog.Core = _data;
                    App.MW.DialogEnter(setvaluedialog);
                }
            }
        }

        private void SetObjectValueDialog_Yes(object sender, RoutedEventArgs e)
        {
            // Assigns the dialog's entered value to the item's Data; nothing is written when the
            // dialog has no item.
            if (setvaluedialog.Core == null) return;
            setvaluedialog.Core.Data = setvaluedialog.Data;
        }
    }

    /// <summary>
    /// Tree node data for one object item, or for no item at the root. It supplies the row header
    /// and the sort key, has no icon, tooltip, drag or drop, and returns an empty command list for
    /// its context menu.
    /// </summary>
    public class CoEOnlineTree : IMTreeCoreData, INotifyPropertyChanged, IComparable<IMTreeCoreData>
    {
        private IObjectItemWrapper data;
        private MTreeCore view;

        public CoEOnlineTree(IObjectItemWrapper _data)
        {
            data = _data;
        }

        public void Dispose()
        {
            data = null;
        }

        public IObjectItemWrapper Data { get { return data; } }

        public MTreeCore View { get { return view; } set { _SetView(value); } }
        object IMTreeCoreData.Header { get { return _GetHeader(); } }
        ImageSource IMTreeCoreData.Icon { get { return null; } }
        object IMTreeCoreData.ToolTipPreview { get { return null; } }
        object IMTreeCoreData.ToolTip { get { return null; } }

        /// <summary>
        /// Null unless the node has a view, that view has a parent, and the parent's data is an
        /// EtherCatTreeItem.
        /// </summary>
        public EtherCatTreeItem Parent { get { return View?.Parent?.Data as EtherCatTreeItem; } }

        private int tick;
        public int Tick
        {
            set { tick = value; }
            get { return tick; }
        }

        protected object _GetHeader() { return Data?.ShowIndex ?? string.Empty; }
        /// <summary>
        /// Setting View raises PropertyChanged for "View", so bindings on the node follow it when
        /// it is attached to a different tree node.
        /// </summary>
        protected void _SetView(MTreeCore value) { view = value; IvProp("View"); }
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that) { return false; }
        bool IMTreeCoreData.CanDrag() { return false; }
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that) { return false; }
        bool IMTreeCoreData.CanDrop(string filename) { return false; }
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) { return false; }
        void IMTreeCoreData.Drop(IMTreeCoreData _that) { }
        void IMTreeCoreData.Drop(string filename) { }
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }
        bool IMTreeCoreData.CanContextMenu() { return true; }
        IList<System.Windows.Input.ICommand> IMTreeCoreData.GetCommands()
        {
            return new List<System.Windows.Input.ICommand>();
        }

        public int CompareTo(CoEOnlineTree that)
        {
            // Nodes without an item sort before nodes with one, and two empty nodes count as
            // equal.
            if (Data == null && that.Data == null) return 0;
            if (Data != null && that.Data == null) return 1;
            if (Data == null && that.Data != null) return -1;
            int ret;
            ret = Data.Index.Value.CompareTo(that.Data.Index.Value);
            if (ret != 0) return ret;
            if (!Data.SubIndex.HasValue && !that.Data.SubIndex.HasValue) return 0;
            if ( Data.SubIndex.HasValue && !that.Data.SubIndex.HasValue) return 1;
            if (!Data.SubIndex.HasValue &&  that.Data.SubIndex.HasValue) return -1;
            return Data.SubIndex.Value.Value.CompareTo(that.Data.SubIndex.Value.Value);
        }

        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            if (other == null) return 1;
            // A null other sorts before this node; data of another type is ordered by comparing
            // the type GUIDs, which keeps different kinds apart in a consistent order.
            if (!(other is CoEOnlineTree)) return this.GetType().GUID.CompareTo(other.GetType().GUID);
            return CompareTo((CoEOnlineTree)other);
        }

        //====================================================================================================
        // INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        protected void IvPropDispatcher(string name) {
            // Raises the change notification synchronously on the main window's dispatcher thread.
            App.MW.Dispatcher.Invoke(new Action(() => { IvProp(name); }));
        }

        //====================================================================================================

        public void IvSelect() { }
        public void IvDoubleClick() { }
        public void IvKeyEnter() { }
        public void IvRename(string newname) { }
    }
}
