/*
 * Shows a POU's monitor objects as a tree inside a data grid, and colours and toggles BOOL values.
 * When DataContext changes, Update discards the old row wrappers and rebuilds a tree of MTreeCore
 * nodes. Each node's Data is a CsMonitorTableTree wrapping one ICsMonitorObject, and the tree
 * reaches the grid through the List property. Cell events from the ShowValue and PrepareValue
 * columns call FillBoolean to pick brushes, and a mouse press on a PrepareValue cell first steps
 * the prepared value with PrepareBoolean. The IMonitorViewport members let a caller on any thread
 * ask which monitor elements sit on the rows now in view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Draverio.Common.Mains.Monitor;
using Draverio.Common.Maths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.TreeViews;

namespace Draverio.View.CodeSys.Monitors
{
    /// <summary>
    /// CsMonitorTable.xaml の相互作用ロジック
    /// </summary>
    public partial class CsMonitorTable : UserControl, IMonitorViewport
    {
        #region fields

        /// <summary>
        /// Background brushes for value cells: rows that are not BOOL keep the transparent
        /// background, and BOOL rows get black for FALSE and dark green for TRUE.
        /// </summary>
        public static readonly Brush Background_Default = Brushes.Transparent;
        public static readonly Brush Background_Boolean_False = Brushes.Black;
        public static readonly Brush Background_Boolean_True = Brushes.DarkGreen;

        /// <summary>
        /// Text brushes: white is used on both BOOL backgrounds and for selected rows on the
        /// default background, black everywhere else.
        /// </summary>
        public static readonly Brush Foreground_Default = Brushes.Black;
        public static readonly Brush Foreground_IsSelected = Brushes.White;
        public static readonly Brush Foreground_Boolean_False = Brushes.White;
        public static readonly Brush Foreground_Boolean_True = Brushes.White;

        #endregion

        #region constructor

        public CsMonitorTable()
        {
            InitializeComponent();
            InitializeContextMenu();
        }

        #endregion

        #region properties

        /// <summary>
        /// Only this class or a subclass can set it, and Update sets it to false every time before
        /// it assigns a new List. Its change hook is an empty virtual that a subclass may override.
        /// </summary>
        public bool AutoNewline
        {
            get { return (bool)GetValue(AutoNewlineProperty); }
            protected set { SetValue(AutoNewlineProperty, value); }
        }
        public static readonly DependencyProperty AutoNewlineProperty =
            DependencyProperty.Register("AutoNewline", typeof(bool), typeof(CsMonitorTable),
                new PropertyMetadata(false, OnPropertyChanged_AutoNewline));

        private static void OnPropertyChanged_AutoNewline(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsMonitorTable)
            {
                ((CsMonitorTable)d).OnAutoNewlineChanged(e);
            }
        }
        protected virtual void OnAutoNewlineChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Rows for the grid: an MDataGridTreeSupport over the monitor tree, or an empty list when
        /// there is no POU.
        /// </summary>
        public IList List
        {
            get { return (IList)GetValue(ListProperty); }
            protected set { SetValue(ListProperty, value); }
        }
        /// <summary>
        /// The default list in the metadata is one instance shared by every CsMonitorTable until
        /// Update assigns a list of its own.
        /// </summary>
        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register("List", typeof(IList), typeof(CsMonitorTable),
                new PropertyMetadata(new List<object>(), OnPropertyChanged_List));

        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsMonitorTable)
            {
                ((CsMonitorTable)d).OnListChanged(e);
            }
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Null whenever DataContext is not an IPou, and in that case Update shows an empty table.
        /// </summary>
        public IPou Pou
        {
            get { return DataContext as IPou; }
        }

        #endregion

        #region function

        /// <summary>
        /// Routes Delete and the Monitor_Change command to the two handlers below. Both bindings
        /// sit on this control, so they apply when those commands are routed through it.
        /// </summary>
        protected void InitializeCommands()
        {
            CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Delete,
                CommandBinding_Executed,
                CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(
                Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_Change),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
        }

        /// <summary>
        /// Keeps a reference to the menu in ctxmenu as well as assigning it to ContextMenu.
        /// </summary>
        protected void InitializeContextMenu()
        {
            ctxmenu = new CsMonitorTableCtxMenu();
            ContextMenu = ctxmenu;
        }
        CsMonitorTableCtxMenu ctxmenu;
        /// <summary>
        /// Every wrapper made by CreateTree is recorded here so that Update can detach each one
        /// from its monitor object before it rebuilds the tree.
        /// </summary>
        List<CsMonitorTableTree> trees = new List<CsMonitorTableTree>();

        /// <summary>
        /// Wraps the root node built from moniobj; the root is a new MTreeCore with no parent.
        /// </summary>
        protected IList CreateList(ICsMonitorObject moniobj)
        {
            return new MDataGridTreeSupport(CreateTree(null, moniobj));
        }

        /// <summary>
        /// Builds one node per monitor object, depth first. The wrapper is recorded, attached to
        /// the node returned by parent.Add (or made a root when parent is null), and expanded only
        /// when it has children. After the real children come CountToDynamicExpand placeholder
        /// nodes with a null Core. For example, an object with 2 children and a dynamic count of 1
        /// gets 3 child nodes, and the last one shows empty values.
        /// </summary>
        protected MTreeCore CreateTree(MTreeCore parent, ICsMonitorObject moniobj)
        {
            var tree = new CsMonitorTableTree() { Core = moniobj };
            trees.Add(tree);
            var core = parent == null ? new MTreeCore(null) : parent.Add(tree);
            core.Data = tree;
            core.IsExpand = moniobj != null && moniobj.Count > 0;

            if (moniobj != null)
            {
                for (int i = 0; i < moniobj.Count; i++)
                {
                    CreateTree(core, moniobj[i]);
                }
                for (int i = 0; i < moniobj.CountToDynamicExpand(); i++)
                {
                    CreateTree(core, null);
                }
            }
            return core;
        }

        public void Update()
        {
            // Setting Core to null unsubscribes each old wrapper from its monitor object's
            // PropertyChanged, so the discarded rows stop receiving updates before the list is
            // replaced.
            foreach (var t in trees)
            {
                t.Core = null;
            }
            trees.Clear();
            // With a POU the tree is built from Pou.Monitor; with none, the grid gets a new empty
            // list rather than the shared default.
            if (Pou != null)
            {
                AutoNewline = false;
                List = CreateList(Pou.Monitor);
                return;
            }   
            AutoNewline = false;
            List = new List<object>();
        }

        /// <summary>
        /// Sets the cell brushes for one row. Every early return still passes through finally, and
        /// a null text is left alone. Rows that are not an MTreeCore, hold no CsMonitorTableTree,
        /// have a null Core (a placeholder) or are not BOOL get the default background with black
        /// text, or white text when selected. A BOOL row takes its colours from the prepared value
        /// when ispreparevalue is true and from the shown value otherwise, and selection does not
        /// change them.
        /// </summary>
        protected void FillBoolean(object datactx, MDataGridView itemview, MText text, bool ispreparevalue)
        {
            Brush bg = Background_Default;
            Brush fg = Foreground_Default;

            if (itemview.IsSelected)
            {
                fg = Foreground_IsSelected;
            }

            try
            {
                if (text == null)
                {
                    return;
                }
                if (!(datactx is MTreeCore))
                {
                    return;
                }
                var mt = (MTreeCore)datactx;
                if (!(mt.Data is CsMonitorTableTree))
                {
                    return;
                }
                var mw = ((CsMonitorTableTree)mt.Data).Core;
                if (mw == null)
                {
                    return;
                }
                var dt = mw.DataType;
                if (dt == null
                    || dt.E != Enum_CsDataType.BOOL)
                {
                    return;
                }
                bool data;
                if (ispreparevalue)
                {
                    // A prepared value matches TRUE in any letter case, and a null prepared value
                    // counts as FALSE; the shown value below must equal TRUE exactly.
                    data = (mw.PrepareValue?.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase) ?? false);
                }
                else
                {
                    data = (mw.ShowValue.Equals("TRUE") == true);
                }
                bg = data ? Background_Boolean_True : Background_Boolean_False;
                fg = data ? Foreground_Boolean_True : Foreground_Boolean_False;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (text != null)
                {
                    text.Background = bg;
                    text.Foreground = fg;
                }
            }
        }

        /// <summary>
        /// Steps the prepared value of a BOOL row and returns true only for a BOOL row; other rows
        /// are left unchanged. With no prepared value, it takes the opposite of the shown value. A
        /// prepared value that differs from the shown one is flipped, and one equal to the shown
        /// one is cleared. With the shown value FALSE, successive clicks give TRUE, then FALSE,
        /// then empty. With the shown value TRUE, they give FALSE, then TRUE, then empty.
        /// </summary>
        protected bool PrepareBoolean(object datactx)
        {
            if (!(datactx is MTreeCore))
            {
                return false;
            }
            var mt = (MTreeCore)datactx;
            if (!(mt.Data is CsMonitorTableTree))
            {
                return false;
            }
            var mw = ((CsMonitorTableTree)mt.Data).Core;
            if (mw == null)
            {
                return false;
            }
            var dt = mw.DataType;
            if (dt == null
                || dt.E != Enum_CsDataType.BOOL)
            {
                return false;
            }
            bool pt = (mw.PrepareValue?.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase) ?? false);
            bool pf = (mw.PrepareValue?.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase) ?? false);
            bool vt = mw.ShowValue.Equals("TRUE") == true;

            if (pt == false && pf == false)
            {
                // bool.ToString gives True or False, so ToUpper yields TRUE or FALSE, which the
                // comparisons above recognise on the next click.
                mw.PrepareValue = (!vt).ToString().ToUpper();
            }
            else if (pt == true && vt == false)
            {
                mw.PrepareValue = false.ToString().ToUpper();
            }
            else if (pf == true && vt == true)
            {
                mw.PrepareValue = true.ToString().ToUpper();
            }
            else
            {
                mw.PrepareValue = string.Empty;
            }
            return true;
        }

        #endregion

        #region Interface::IMonitorViewport

        /// <summary>
        /// Runs synchronously on the grid's dispatcher because it reads layout and items. The list
        /// is filled there and then returned on the caller's thread.
        /// </summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                var ret = new List<IMonitorViewportElement>();

                UI_DataGrid.Dispatcher.Invoke(() =>
                {
                    var rect = UI_DataGrid.GetVisibleRect();

                    // The rows of the visible rectangle are checked against the item count, and
                    // placeholder rows with no Core add nothing.
                    for (int i = rect.Y0; i <= rect.Y1; i++)
                    {
                        if (i >= 0 && i < UI_DataGrid.Items.Count)
                        {
                            if (UI_DataGrid.Items[i] is MTreeCore)
                            {
                                var it = (MTreeCore)UI_DataGrid.Items[i];
                                if (it.Data is CsMonitorTableTree)
                                {
                                    var dt = ((CsMonitorTableTree)it.Data).Core;
                                    if (dt != null)
                                    {
                                        ret.AddRange(dt.GetViewportElements());
                                    }
                                }
                            }
                        }
                    }
                });
                return ret;
            }
        }

        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
            
        }
        #endregion

        #region override

        /// <summary>
        /// A new DataContext may carry a different POU, so the table is rebuilt on every
        /// DataContext change, including a change to null.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == FrameworkElement.DataContextProperty)
            {
                Update();
            }
        }

        #endregion

        #region event

        /// <summary>
        /// The four ShowValue handlers repaint from the shown value whenever the cell's visibility,
        /// selection, row data or value changes.
        /// </summary>
        private void CN_ShowValue_IsVisibleChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, false);
        }

        private void CN_ShowValue_IsSelectedChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, false);
        }

        private void CN_ShowValue_DataChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, false);
        }

        private void CN_ShowValue_ValueChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, false);
        }

        /// <summary>
        /// The four PrepareValue handlers do the same, but from the prepared value.
        /// </summary>
        private void CN_PrepareValue_IsVisibleChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, true);
        }

        private void CN_PrepareValue_IsSelectedChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, true);
        }

        private void CN_PrepareValue_DataChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, true);
        }

        private void CN_PrepareValue_ValueChanged(object sender, MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
        {
            FillBoolean(e.Data, e.ItemView, e.Text, true);
        }

        /// <summary>
        /// If the press stepped a BOOL prepared value, the event is marked handled and the cell is
        /// repainted at once. The CodeSys view is then invalidated and the active item is updated.
        /// Presses on rows that are not BOOL are left unhandled.
        /// </summary>
        private void CN_PrepareValue_MouseDown(object sender, MDataGridControlGroupEventArgs<MouseButtonEventArgs> e)
        {
            if (PrepareBoolean(e.Data))
            {
                e.IsHandled = true;
                FillBoolean(e.Data, e.ItemView, e.Text, true);

                Draverio.Common.App.MC.Pro?.CodeSys?.InvalidateVisual();
                Draverio.Common.App.PV.ActivedItem?.Update();
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            MCommand.Get(e.Command);
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MCommand.Get(e.Command);
        }

        #endregion
    }

    /// <summary>
    /// Context menu with the standard edit commands, then monitor commands from MC.GetCommand in
    /// groups split by separators; the last item holds three show-text sub-items.
    /// </summary>
    public class CsMonitorTableCtxMenu : ContextMenu
    {
        MenuItem mi_showmode;

        public CsMonitorTableCtxMenu() : base()
        {
            Items.Add(new MenuItem() { Command = ApplicationCommands.Cut });
            Items.Add(new MenuItem() { Command = ApplicationCommands.Copy });
            Items.Add(new MenuItem() { Command = ApplicationCommands.Paste });
            Items.Add(new MenuItem() { Command = ApplicationCommands.Delete });
            Items.Add(new MenuItem() { Command = ApplicationCommands.SelectAll });
            Items.Add(new Separator());
            Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_Change) });
            Items.Add(new Separator());
            Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_NewVar) });
            Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_NewTask) });
            Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_DownTask) });
            Items.Add(new Separator());
            mi_showmode = new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_ShowText) };
            mi_showmode.Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_ShowText_Value) });
            mi_showmode.Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_ShowText_Address) });
            mi_showmode.Items.Add(new MenuItem() { Command = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.Monitor_ShowText_Comment) });
            Items.Add(mi_showmode);
        }
    }

    /// <summary>
    /// Row data for one monitor object: it passes the object's type and values to the grid,
    /// forwards ShowValue and PrepareValue changes, and refuses drag, drop and context menus.
    /// </summary>
    public class CsMonitorTableTree : IMTreeCoreDataWithView, IMTreeCoreDataIvExpand
    {
        #region properties

        ICsMonitorObject core;
        /// <summary>
        /// Assigning Core moves the PropertyChanged subscription from the old object to the new
        /// one, so only the current object notifies this row.
        /// </summary>
        public ICsMonitorObject Core
        {
            get { return core; }
            set { _SetCore(value); }
        }

        MTreeCore view;
        public MTreeCore View
        {
            get { return view; }
            set { _SetView(value); }
        }

        public object Header
        {
            get { return Core; }
        }

        public ImageSource Icon
        {
            get { return null; }
        }

        public object ToolTipPreview
        {
            get { return null; }
        }

        public object ToolTip
        {
            get { return null; }
        }


        public ICsDataType DataType
        {
            get { return core?.DataType; }
        }

        /// <summary>
        /// Never null: an empty string is returned when there is no Core, which is what placeholder
        /// rows show.
        /// </summary>
        public string ShowValue
        {
            get { return core?.ShowValue ?? string.Empty; }
        }

        public string PrepareValue
        {
            get { return core?.PrepareValue ?? string.Empty; }
            // Writes are dropped when Core is null.
            set { if (core != null) core.PrepareValue = value; }
        }

        /// <summary>
        /// Address and Comment are always empty for these rows.
        /// </summary>
        public string Address
        {
            get { return string.Empty; }
        }

        public string Comment
        {
            get { return string.Empty; }
        }

        #endregion

        #region function

        protected void _SetCore(ICsMonitorObject value)
        {
            if (core != null)
            {
                core.PropertyChanged -= OnCorePropertyChanged;
            }

            core = value;

            if (core != null)
            {
                core.PropertyChanged += OnCorePropertyChanged;
            }

            // Header returns Core, so Header is announced along with Core and Icon.
            IvProp("Core");
            IvProp("Header");
            IvProp("Icon");
        }

        protected void _SetView(MTreeCore value)
        {
            view = value;

            IvProp("View");
        }

        public bool CanSelectWith(IMTreeCoreData that)
        {
            return true;
        }

        public bool CanDrag()
        {
            return false;
        }

        public bool CanDrop(IMTreeCoreData that)
        {
            return false;
        }

        public bool CanDrop(string filename)
        {
            return false;
        }

        public bool CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return false;
        }

        public void Drop(IMTreeCoreData that)
        {
            return;
        }

        public void Drop(string filename)
        {
            return;
        }

        public void DropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return;
        }

        public bool CanContextMenu()
        {
            return false;
        }

        public IList<ICommand> GetCommands()
        {
            return new List<ICommand>();
        }

        #endregion

        #region Interface::IMTreeCoreData

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Orders rows by the text of their monitor objects. A null other, or one of a different
        /// type, ranks below this row. A null Core ranks below a non-null one, and two null Cores
        /// are equal.
        /// </summary>
        public int CompareTo(IMTreeCoreData other)
        {
            if (other == null)
            {
                return 1;
            }
            if (!(other is CsMonitorTableTree))
            {
                return 1;
            }
            var xother = (CsMonitorTableTree)other;
            if (core == null && xother.core == null)
            {
                return 0;
            }
            if (core == null && xother.core != null)
            {
                return -1;
            }
            if (core != null && xother.core == null)
            {
                return 1;
            }
            return core.ToString().CompareTo(xother.core.ToString());
        }

        #endregion

        #region event

        /// <summary>
        /// Only ShowValue and PrepareValue are forwarded, and they are raised inside
        /// MW.DispatcherInvoke rather than directly on the thread that raised the original event.
        /// </summary>
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowValue":
                case "PrepareValue":
                    Draverio.Common.App.MW.DispatcherInvoke(() => IvProp(e.PropertyName));
                    break;
            }
        }

        #endregion

        #region Interface::IMTreeCoreData

        public void IvSelect()
        {
        }

        public void IvDoubleClick()
        {
        }

        public void IvKeyEnter()
        {
        }

        public void IvRename(string newname)
        {
        }
        #endregion

        #region Interface::IMTreeCoreDataIvExpand

        public void IvExpand()
        {
        }

        #endregion

    }
}
