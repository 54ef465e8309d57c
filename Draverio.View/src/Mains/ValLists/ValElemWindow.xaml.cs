/*
 * Shows an element system as a set of tabs over one shared data grid. The Core property picks the
 * system, UpdateTabs builds the base tab, the system tab and one tab per user list, and the grid
 * reads its rows from the selected tab's List through a binding. A change of Core moves the
 * CollectionChanged subscription from the old system to the new one and rebuilds the tabs; later
 * changes to the lists rebuild them again on the UI thread. The two show-only filters are kept
 * here and pushed to every tab, including tabs made later. For the monitor, the window reports the
 * rows in view and shows the value columns only between MonitorPrepare and MonitorFinalize.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.View.Mains.ValLists.ValElems;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using R = Draverio.Common.Properties.Resources;

namespace Draverio.View.Mains.ValLists
{
    /// <summary>
    /// 要素リストウィンドウ: the project's element lists (the base list, the system list and each
    /// user list) as tabs over one element grid.
    /// </summary>
    public partial class ValElemWindow : UserControl, IMDockContent, IValElemWindow, INotifyPropertyChanged
    {
        /// <summary>要素リストウィンドウのアイコン画像</summary>
        public static ImageSource DockIcon = new BitmapImage(new Uri($"pack://application:,,,/{nameof(Draverio)}.{nameof(View)};component/Images/Icon/ValElem.png"));

        static ValElemWindow()
        {
            // Freezing the shared icon makes it read-only, so one image serves every window
            // instance and can be read from any thread.
            DockIcon.Freeze();
        }

        private MDataGridColumn cn_address;                     // アドレス列
        private MDataGridColumn cn_label;                       // ラベル列
        private MDataGridColumn cn_comment;                     // コメント列
        private bool showused;                                  // 使用済みのみ表示
        private bool showcommented;                             // コメント有りのみ表示
        /// <summary>
        /// The rows from the last read of Visibles on the UI thread. It starts empty, so a read
        /// from another thread before any UI-thread read returns no rows.
        /// </summary>
        private IMonitorViewportElement[] visibles = new IMonitorViewportElement[0];

        /// <summary>コンストラクタ</summary>
        public ValElemWindow()
        {
            InitializeComponent();
            this.Focusable = true;

            // The value columns are the excel's own (ShowValueColumn, SetValueColumn); they join
            // the grid only while monitoring (MonitorPrepare .. MonitorFinalize).
            var dg = UI_Excel.UI_DataGrid;
            // Each column binds to a row property by nameof, so renaming an IValElemItem member
            // also renames the binding path.
            cn_address = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 80, Binding = new Binding(nameof(IValElemItem.Address)) };
            cn_label = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 120, Binding = new Binding(nameof(IValElemItem.Label)) };
            cn_comment = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 200, IsStretch = true, Binding = new Binding(nameof(IValElemItem.Comment)) };
            // The value columns bind by the string paths ShowValue and SetValue, which the
            // compiler does not check. They are set up here but not added to the grid.
            UI_Excel.ShowValueColumn.Binding = new Binding("ShowValue");
            UI_Excel.ShowValueColumn.Width = 80;
            UI_Excel.SetValueColumn.E = Enum_MDataGridColumn.TextBox;
            UI_Excel.SetValueColumn.Binding = new Binding("SetValue");
            UI_Excel.SetValueColumn.Width = 80;
            // The grid's columns go in the order address, label, comment. MonitorPrepare appends
            // the value columns after these.
            dg.Columns.Add(cn_address);
            dg.Columns.Add(cn_label);
            dg.Columns.Add(cn_comment);
            // The excel's DataContext is the selected tab; its List is rebuilt on every change.
            BindingOperations.SetBinding(dg, MDataGrid.ItemsSourceProperty, new Binding(nameof(ValElemTabItem.List)));
            // IvLang has to run after the columns are created: it sets their headers and would
            // throw on the still-null fields if it ran earlier.
            IvLang();
        }



        //### ======================================================================================
        //!! ◆◇ 依存関係プロパティ ◇◆
        //### ======================================================================================

        #region Core 依存関係プロパティ

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IValElemSystem), typeof(ValElemWindow),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>表示する要素システム (プロジェクトの VES)。null で全タブを閉じます。</summary>
        public IValElemSystem Core
        {
            get { return (IValElemSystem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// A static dependency property callback that passes the change to the instance, so derived
        /// classes can override OnCoreChanged.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValElemWindow)
                ((ValElemWindow)d).OnCoreChanged(e);
        }

        /// <summary>
        /// The list watch moves to the new system, and the tabs are built again from it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old system first means a system that has been let go no
            // longer triggers UpdateTabs on this window.
            if (e.OldValue is IValElemSystem)
                ((IValElemSystem)e.OldValue).CollectionChanged -= OnCoreCollectionChanged;
            if (e.NewValue is IValElemSystem)
                ((IValElemSystem)e.NewValue).CollectionChanged += OnCoreCollectionChanged;
            // This also runs when the new value is null, and then it empties the tabs.
            UpdateTabs();
        }

        #endregion

        #region ItemsSource 依存関係プロパティ

        /// <summary>
        /// The default is one empty array shared by all instances. UpdateTabs always sets a new
        /// list rather than editing the current one.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IList<IValElemTabItem>), typeof(ValElemWindow),
            new PropertyMetadata(new IValElemTabItem[0]));
        /// <summary>タブの一覧: 基本、システム、ユーザリストの順</summary>
        public IList<IValElemTabItem> ItemsSource
        {
            get { return (IList<IValElemTabItem>)GetValue(ItemsSourceProperty); }
            protected set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion

        #region SelectedItem 依存関係プロパティ

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(IValElemTabItem), typeof(ValElemWindow),
            new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
        /// <summary>選択中のタブ</summary>
        public IValElemTabItem SelectedItem
        {
            get { return (IValElemTabItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValElemWindow)
                ((ValElemWindow)d).OnSelectedItemChanged(e);
        }

        /// <summary>
        /// Tabs of other IValElemTabItem types leave AutoNewline unchanged, and so does a null
        /// selection when there are no tabs.
        /// </summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            // The system list has no new-line row (ValElemTabItem.AutoNewline).
            if (e.NewValue is ValElemTabItem)
                UI_Excel.UI_DataGrid.AutoNewline = ((ValElemTabItem)e.NewValue).AutoNewline;
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではIMDockContentの実装を行います ◇◆
        //### ======================================================================================

        #region IMDockContent

        object IMDockContent.Header
        {
            get { return R.Window_ValElem; }
        }
        ImageSource IMDockContent.Icon
        {
            get { return DockIcon; }
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ 表示と操作 ◇◆
        //### ======================================================================================

        #region 表示

        /// <summary>使用済みの要素のみ表示するか (全タブ共通)</summary>
        public bool ShowUsed
        {
            get { return showused; }
        }

        /// <summary>コメントのある要素のみ表示するか (全タブ共通)</summary>
        public bool ShowCommented
        {
            get { return showcommented; }
        }

        /// <summary>使用済みのみ表示を切り替えます。</summary>
        public void SwitchShowUsedElementOnly()
        {
            showused = !showused;
            // Every existing ValElemTabItem gets the new value; tabs made later get it through
            // NewTab.
            foreach (var tab in ItemsSource.OfType<ValElemTabItem>())
                tab.ShowUsed = showused;
            // Raised by name so bindings to the read-only ShowUsed property refresh. The property
            // has no setter to raise it.
            IvProp(nameof(ShowUsed));
        }

        /// <summary>コメント有りのみ表示を切り替えます。</summary>
        public void SwitchShowCommentElementOnly()
        {
            showcommented = !showcommented;
            foreach (var tab in ItemsSource.OfType<ValElemTabItem>())
                tab.ShowCommented = showcommented;
            IvProp(nameof(ShowCommented));
        }

        /// <summary>プロジェクトの読み込み中など、グリッドの再構築を止めます。</summary>
        public bool IsFreeze
        {
            get { return UI_Excel.UI_DataGrid.IsFreeze; }
            set { UI_Excel.UI_DataGrid.IsFreeze = value; }
        }

        /// <summary>選択中の行 (無選択は -1)</summary>
        public int GetSelectedIndex()
        {
            return UI_Excel.UI_DataGrid.SelectedRow;
        }

        /// <summary>選択中の要素</summary>
        public IEnumerable<IValElemItem> GetSelectedItems()
        {
            // ToList copies the selection, so later selection changes do not alter what the caller
            // holds.
            return UI_Excel.UI_DataGrid.SelectedItems.OfType<IValElemItem>().ToList();
        }

        /// <summary>指定行を選択して画面内に表示します。</summary>
        public void SelectIntoView(int index)
        {
            UI_Excel.ScrollIntoView(index);
        }

        /// <summary>アプリケーションから、アピアランスの設定を適用する</summary>
        public void ApplyConfig()
        {
            new DataGridConfigurator().ApplyConfig(UI_Excel.UI_DataGrid);
            new ListGridConfigurator().ApplyConfig();
        }

        /// <summary>言語の変更: 列見出しとタブ名を読み直します。</summary>
        public void IvLang()
        {
            cn_address.Header = R.ValElemExcel_Address;
            cn_label.Header = R.ValElemExcel_Label;
            cn_comment.Header = R.ValElemExcel_Comment;
            UI_Excel.ShowValueColumn.Header = R.ValElemExcel_Value;
            UI_Excel.SetValueColumn.Header = R.ValElemExcel_SetValue;
            // Core relabels its lists before Items.Refresh so that the refreshed tabs read the new
            // texts. With no Core, only the column headers change.
            Core?.IvLang();
            UI_TabBox.Items.Refresh();
            // Notifies the plain name Header, because IMDockContent.Header is implemented
            // explicitly and bindings to it refresh by that name.
            IvProp("Header");
        }

        #endregion

        #region 操作

        /// <summary>
        /// Builds the tabs from Core: the base tab, the system tab, then one tab per user list.
        /// Tabs of lists that stay are kept (with their filter and scroll place); the selection
        /// stays on its tab while that tab is there, else moves to the first tab.
        /// </summary>
        protected void UpdateTabs()
        {
            // Core is read once into a local so the whole rebuild works on the same system.
            var core = Core;
            // Only ValElemTabItem tabs can be reused or disposed. Tabs of any other type in
            // ItemsSource are dropped without Dispose.
            var old = ItemsSource.OfType<ValElemTabItem>().ToList();
            var tabs = new List<IValElemTabItem>();
            if (core != null)
            {
                // A base or system tab is reused only when its System is this very core. Example:
                // after switching from system A to system B, A's base and system tabs match
                // nothing, so new ones are made and A's are disposed below.
                tabs.Add(old.FirstOrDefault(t => t.E == Enum_ValElemTabItem.Base && t.System == core) ?? NewTab(new ValElemTabItem(Enum_ValElemTabItem.Base, core)));
                tabs.Add(old.FirstOrDefault(t => t.E == Enum_ValElemTabItem.System && t.System == core) ?? NewTab(new ValElemTabItem(Enum_ValElemTabItem.System, core)));
                for (int i = 0; i < core.UserCount; i++)
                {
                    var list = core.GetUser(i);
                    // User tabs are matched by their list object (OldList), not by index. Removing
                    // the second of three lists keeps the first and third tabs, along with their
                    // filters and scroll place.
                    tabs.Add(old.FirstOrDefault(t => t.E == Enum_ValElemTabItem.User && t.OldList == list) ?? NewTab(new ValElemTabItem(Enum_ValElemTabItem.User, list)));
                }
            }
            // The selection is read before ItemsSource is replaced, so it can be tested against
            // the new tab list.
            var selected = SelectedItem;
            ItemsSource = tabs;
            // If the selected tab was dropped, or nothing was selected, the first tab is chosen.
            // With no core the tab list is empty and SelectedItem becomes null.
            SelectedItem = tabs.Contains(selected) ? selected : tabs.FirstOrDefault();
            // Dropped tabs are handled only after the new list and selection are set. Each one has
            // its ExcelView cleared before Dispose.
            foreach (var tab in old.Where(t => !tabs.Contains(t)))
            {
                if (tab.ExcelView != null) tab.ExcelView = null;
                tab.Dispose();
            }
        }

        /// <summary>
        /// Applies the window-wide filters to a new tab. Only true is ever set, so when a filter is
        /// off the tab keeps its own default.
        /// </summary>
        private ValElemTabItem NewTab(ValElemTabItem tab)
        {
            if (showused) tab.ShowUsed = true;
            if (showcommented) tab.ShowCommented = true;
            return tab;
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ IValElemWindow (IMonitorViewport) ◇◆
        //### ======================================================================================

        #region IValElemWindow

        /// <summary>
        /// The rows shown on screen. The monitor reads them on the UI thread (its timer), where the
        /// grid is asked again; any other thread gets the rows of the last such read.
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // CheckAccess is true only on the window's dispatcher thread, where the grid's
                // layout can be read. The result is cached in visibles for calls from other
                // threads.
                if (Dispatcher.CheckAccess())
                    visibles = GetVisibleRows(this, UI_Excel.UI_DataGrid);
                return visibles;
            }
        }

        /// <summary>監視値の変化: その行の実値を表示し直します。</summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // Only the core ValElemItem type gets refreshed; other viewport elements are ignored.
            if (vs is Draverio.Core.Programs.Values.ValElemItem)
                ((Draverio.Core.Programs.Values.ValElemItem)vs).IvValueChanged();
        }

        /// <summary>監視の前準備: 実値と設定値の列を表示します。</summary>
        public void MonitorPrepare()
        {
            var dg = UI_Excel.UI_DataGrid;
            // The Contains checks mean repeated MonitorPrepare calls add each value column only
            // once.
            if (!dg.Columns.Contains(UI_Excel.ShowValueColumn)) dg.Columns.Add(UI_Excel.ShowValueColumn);
            if (!dg.Columns.Contains(UI_Excel.SetValueColumn)) dg.Columns.Add(UI_Excel.SetValueColumn);
        }

        /// <summary>監視の終了: 実値と設定値の列を外します。</summary>
        public void MonitorFinalize()
        {
            var dg = UI_Excel.UI_DataGrid;
            // Takes both value columns off, which leaves the grid with the three columns added in
            // the constructor.
            dg.Columns.Remove(UI_Excel.ShowValueColumn);
            dg.Columns.Remove(UI_Excel.SetValueColumn);
        }

        /// <summary>
        /// The items of the grid rows in view; nothing while the window is not shown.
        /// </summary>
        internal static IMonitorViewportElement[] GetVisibleRows(UIElement owner, MDataGrid dg)
        {
            // A window that is not visible reports no rows, so the monitor has nothing to read for
            // it.
            if (!owner.IsVisible)
                return new IMonitorViewportElement[0];
            var rect = dg.GetVisibleRect();
            var rows = new List<IMonitorViewportElement>();
            // Walks from the top visible row through rect.Y + rect.H inclusive, kept at or above 0
            // and below the item count. Example: Y = 10 and H = 5 with 12 items reads rows 10 and
            // 11.
            for (int y = Math.Max(0, rect.Y); y <= rect.Y + rect.H && y < dg.Items.Count; y++)
            {
                // Items that are not monitor elements are skipped.
                if (dg.Items[y] is IMonitorViewportElement)
                    rows.Add((IMonitorViewportElement)dg.Items[y]);
            }
            return rows.ToArray();
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ イベント処理 ◇◆
        //### ======================================================================================

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        #endregion

        #region Core

        /// <summary>
        /// A user list was added or removed (or the lists were reset): the tabs follow, on this
        /// window's thread.
        /// </summary>
        private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Invoke waits until UpdateTabs has finished on the UI thread, so the tabs match the
            // core before the code that raised the event carries on. On the UI thread itself it
            // runs directly.
            this.Dispatcher.Invoke(new Action(UpdateTabs));
        }

        #endregion
    }
}
