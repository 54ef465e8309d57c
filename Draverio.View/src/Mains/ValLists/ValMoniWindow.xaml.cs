/*
 * Shows a monitor system's tables as tabs over one shared data grid, and acts as the viewport the
 * monitor reads its visible rows from. Setting Core moves the CollectionChanged subscription to
 * the new system and rebuilds the tabs through UpdateTabs. Later table changes reach UpdateTabs
 * through the dispatcher. UpdateTabs reuses a tab whose kind and list still match, disposes every
 * dropped tab and keeps the selection where it can. Visibles is recomputed only on the UI thread
 * and cached for other callers. NoticeChange decodes string values and refreshes the shown value
 * of the affected row.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.Core.Programs.Values;
using Draverio.View.Mains.ValLists.ValMonis;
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
    /// 監視リストウィンドウ: the project's monitor tables (the default table first, then the
    /// user's) as tabs over one monitor grid.
    /// </summary>
    public partial class ValMoniWindow : UserControl, IMDockContent, IValMoniWindow, INotifyPropertyChanged
    {
        /// <summary>監視リストウィンドウのアイコン画像</summary>
        public static ImageSource DockIcon = new BitmapImage(new Uri($"pack://application:,,,/{nameof(Draverio)}.{nameof(View)};component/Images/Icon/ValMoni.png"));

        /// <summary>
        /// DockIcon is static and shared by every window. Freezing it makes the image read-only, so
        /// it can be used from any thread.
        /// </summary>
        static ValMoniWindow()
        {
            DockIcon.Freeze();
        }

        private MDataGridColumn cn_address;                     // アドレス列
        private MDataGridColumn cn_datatype;                    // データ型列
        private MDataGridColumn cn_value;                       // 実値列
        private MDataGridColumn cn_setvalue;                    // 設定値列
        /// <summary>
        /// Starts as an empty array, so a read from another thread before any UI-thread read
        /// returns no rows rather than null.
        /// </summary>
        private IMonitorViewportElement[] visibles = new IMonitorViewportElement[0];

        /// <summary>コンストラクタ</summary>
        public ValMoniWindow()
        {
            InitializeComponent();
            this.Focusable = true;

            // ValMoniTabItem.Create tells the columns apart by these headers, and ValMoniExcel
            // writes a row to the PLC when its set value column is edited (IvLang).
            var dg = UI_Excel.UI_DataGrid;
            // The columns are kept in fields because IvLang sets their headers again on every
            // language change.
            cn_address = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 100, Binding = new Binding(nameof(IValMoniItem.Name)) };
            cn_datatype = new MDataGridColumn() { E = Enum_MDataGridColumn.ComboBox, Width = 100, Binding = new Binding(nameof(IValMoniItem.DataType)), ItemsSourceBinding = new Binding(nameof(IValMoniItem.DataTypes)) };
            cn_value = new MDataGridColumn() { Width = 100, Binding = new Binding(nameof(IValMoniItem.ShowValue)) };
            cn_setvalue = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 100, Binding = new Binding(nameof(IValMoniItem.SetValue)) };
            // The comment column is only configured here. ShowCommentColumn adds it after the four
            // value columns and checks Contains, so repeated calls never add it twice.
            UI_Excel.CommentColumn.E = Enum_MDataGridColumn.TextBox;
            UI_Excel.CommentColumn.Width = 200;
            UI_Excel.CommentColumn.IsStretch = true;
            UI_Excel.CommentColumn.Binding = new Binding(nameof(ValMoniItem.Comment));
            dg.Columns.Add(cn_address);
            dg.Columns.Add(cn_datatype);
            dg.Columns.Add(cn_value);
            dg.Columns.Add(cn_setvalue);
            ShowCommentColumn();
            dg.AutoNewline = true;
            // The excel's DataContext is the selected tab; its List is rebuilt on every change.
            BindingOperations.SetBinding(dg, MDataGrid.ItemsSourceProperty, new Binding(nameof(ValMoniTabItem.List)));
            // This must run after the column fields are assigned, because IvLang dereferences each
            // of them. Core is still null at this point, so only the headers are set.
            IvLang();
        }



        //### ======================================================================================
        //!! ◆◇ 依存関係プロパティ ◇◆
        //### ======================================================================================

        #region Core 依存関係プロパティ

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IValMoniSystem), typeof(ValMoniWindow),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>表示する監視システム (プロジェクトの VMS)。null で全タブを閉じます。</summary>
        public IValMoniSystem Core
        {
            get { return (IValMoniSystem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValMoniWindow)
                ((ValMoniWindow)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old system stops a replaced system from rebuilding this
            // window's tabs. When Core is set to null, UpdateTabs finds no tables, so every old
            // tab is disposed.
            if (e.OldValue is IValMoniSystem)
                ((IValMoniSystem)e.OldValue).CollectionChanged -= OnCoreCollectionChanged;
            if (e.NewValue is IValMoniSystem)
                ((IValMoniSystem)e.NewValue).CollectionChanged += OnCoreCollectionChanged;
            UpdateTabs();
        }

        #endregion

        #region ItemsSource 依存関係プロパティ

        /// <summary>
        /// The default value is one empty array shared by all instances. UpdateTabs replaces the
        /// list through the protected setter and never changes it in place.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IList<IValMoniTabItem>), typeof(ValMoniWindow),
            new PropertyMetadata(new IValMoniTabItem[0]));
        /// <summary>タブの一覧: 既定の表、ユーザの表の順</summary>
        public IList<IValMoniTabItem> ItemsSource
        {
            get { return (IList<IValMoniTabItem>)GetValue(ItemsSourceProperty); }
            protected set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion

        #region SelectedItem 依存関係プロパティ

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(IValMoniTabItem), typeof(ValMoniWindow),
            new PropertyMetadata(null));
        /// <summary>選択中のタブ</summary>
        public IValMoniTabItem SelectedItem
        {
            get { return (IValMoniTabItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではIMDockContentの実装を行います ◇◆
        //### ======================================================================================

        #region IMDockContent

        object IMDockContent.Header
        {
            get { return R.Window_ValMoni; }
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

        /// <summary>選択中の行 (無選択は -1)</summary>
        public int GetSelectedIndex()
        {
            return UI_Excel.UI_DataGrid.SelectedRow;
        }

        /// <summary>選択中の監視項目</summary>
        public IEnumerable<IValMoniItem> GetSelectedItems()
        {
            return UI_Excel.UI_DataGrid.SelectedItems.OfType<IValMoniItem>().ToList();
        }

        /// <summary>指定行を選択して画面内に表示します。</summary>
        public void SelectIntoView(int index)
        {
            UI_Excel.UI_DataGrid.Select(1, index);
            UI_Excel.UI_DataGrid.SelectIntoView();
        }

        /// <summary>アプリケーションから、アピアランスの設定を適用する</summary>
        public void ApplyConfig()
        {
            new DataGridConfigurator().ApplyConfig(UI_Excel.UI_DataGrid);
            new ListGridConfigurator().ApplyConfig();
        }

        /// <summary>言語の変更: 列見出しと表の名前を読み直します。</summary>
        public void IvLang()
        {
            cn_address.Header = R.ValMoniExcel_Address;
            cn_datatype.Header = R.ValMoniExcel_DataType;
            cn_value.Header = R.ValMoniExcel_Value;
            cn_setvalue.Header = R.ValMoniExcel_SetValue;
            UI_Excel.CommentColumn.Header = R.ValElemExcel_Comment;
            // Core?.IvLang re-reads the table names. The tab objects stay the same, so
            // Items.Refresh is what makes the tab box show the new headers.
            Core?.IvLang();
            UI_TabBox.Items.Refresh();
            // Raises PropertyChanged for "Header" so that anything bound to the dock header reads
            // the new text.
            IvProp("Header");
        }

        #endregion

        #region 操作

        /// <summary>
        /// One tab per table of Core, the first being the default table. Tabs of tables that stay
        /// are kept; the selection stays on its tab while that tab is there, else moves to the
        /// first tab.
        /// </summary>
        protected void UpdateTabs()
        {
            var core = Core;
            // Only ValMoniTabItem instances can be reused or disposed. Any other IValMoniTabItem
            // in ItemsSource is dropped without Dispose.
            var old = ItemsSource.OfType<ValMoniTabItem>().ToList();
            var tabs = new List<IValMoniTabItem>();
            for (int i = 0; core != null && i < core.Count; i++)
            {
                var list = core[i];
                // Only index 0 is the default table. For example, three tables give Default, User,
                // User.
                var e = i == 0 ? Enum_ValMoniTabItem.Default : Enum_ValMoniTabItem.User;
                // A tab is reused only when both its kind and its list reference match. If a table
                // moves from index 1 to index 0, its kind changes, so it gets a new tab and the
                // old one is disposed. If the same list appears twice with the same kind, both
                // positions share one tab object.
                tabs.Add(old.FirstOrDefault(t => t.E == e && t.OldList == list) ?? new ValMoniTabItem(e, list));
            }
            var selected = SelectedItem;
            ItemsSource = tabs;
            // If the selected tab survives, it stays selected. If it was dropped, the first tab is
            // selected. With no tables, the selection becomes null.
            SelectedItem = tabs.Contains(selected) ? selected : tabs.FirstOrDefault();
            foreach (var tab in old.Where(t => !tabs.Contains(t)))
            {
                // Old tabs are disposed only after the new selection is set, so SelectedItem never
                // refers to a disposed tab.
                if (tab.ExcelView != null) tab.ExcelView = null;
                tab.Dispose();
            }
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ IValMoniWindow (IMonitorViewport) ◇◆
        //### ======================================================================================

        #region IValMoniWindow

        /// <summary>
        /// The rows shown on screen (a string row is read through its StringAux range). Asked
        /// again on the UI thread (the monitor's timer); any other thread gets the last rows.
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // Off the UI thread, the getter returns the rows computed by the last UI-thread
                // read.
                if (Dispatcher.CheckAccess())
                {
                    // A row whose data type is STRING is replaced by its StringAux element, which
                    // is why NoticeChange receives ValMoniString objects. A row with a null
                    // DataType stays as it is.
                    visibles = ValElemWindow.GetVisibleRows(this, UI_Excel.UI_DataGrid)
                        .Select(mve => mve is ValMoniItem item && item.DataType?.E == Enum_IValDataType.STRING ? item.StringAux : mve)
                        .ToArray();
                }
                return visibles;
            }
        }

        /// <summary>監視値の変化: 文字列を解読し、その行の実値を表示し直します。</summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // A string element is decoded first and then its Source row is told to refresh. A
            // ValMoniItem is refreshed directly. Any other element type is ignored.
            if (vs is ValMoniString)
            {
                var str = (ValMoniString)vs;
                str.DecodeString();
                str.Source?.IvValueChanged();
            }
            else if (vs is ValMoniItem)
                ((ValMoniItem)vs).IvValueChanged();
        }

        /// <summary>コメント列を表示します。</summary>
        public void ShowCommentColumn()
        {
            var dg = UI_Excel.UI_DataGrid;
            if (!dg.Columns.Contains(UI_Excel.CommentColumn)) dg.Columns.Add(UI_Excel.CommentColumn);
        }

        /// <summary>コメント列を非表示にします。</summary>
        public void HideCommentColumn()
        {
            UI_Excel.UI_DataGrid.Columns.Remove(UI_Excel.CommentColumn);
        }

        /// <summary>
        /// The monitor grid shows its value columns at all times and every row reads its own
        /// store, so nothing is prepared before monitoring.
        /// </summary>
        public void MonitorPrepare()
        {
        }

        /// <summary>Nothing was prepared (MonitorPrepare), so nothing is ended.</summary>
        public void MonitorFinalize()
        {
        }

        /// <summary>
        /// Resolves every item of every table again from its address, so each row's store and
        /// address error follow the project as it is now.
        /// </summary>
        public void CheckValMoniItem()
        {
            var core = Core;
            for (int i = 0; core != null && i < core.Count; i++)
            {
                var list = core[i];
                // Null tables and null items are skipped.
                for (int j = 0; list != null && j < list.Count; j++)
                {
                    var item = list[j];
                    // The self-assignment is deliberate. Assigning Name is what makes the item
                    // resolve its address again, so removing the line as a no-op would stop the
                    // rows from following the project.
                    if (item != null) item.Name = item.Name;
                }
            }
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

        /// <summary>A table was added or removed (or the tables reset): the tabs follow.</summary>
        private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Dispatcher.Invoke is synchronous. A caller on another thread waits until the tabs
            // are rebuilt, and a caller already on the UI thread runs UpdateTabs directly.
            this.Dispatcher.Invoke(new Action(UpdateTabs));
        }

        #endregion
    }
}
