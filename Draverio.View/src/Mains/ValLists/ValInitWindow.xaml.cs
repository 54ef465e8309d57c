/*
 * Shows an initial value system as tabs over one shared data grid: the first table is the default
 * tab and each later table is a user tab. Setting Core moves the CollectionChanged subscription to
 * the new system and rebuilds the tabs with UpdateTabs. UpdateTabs keeps the tabs whose table
 * object is still present and disposes the rest. The grid's rows come from the selected tab's List
 * through a binding made in the constructor. Its three columns are address, data type and set
 * value, and new rows are allowed.
 */
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.View.Mains.ValLists.ValInits;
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
    /// 初期値リストウィンドウ: the project's initial value tables (the default table first, then
    /// the user's) as tabs over one initial value grid.
    /// </summary>
    public partial class ValInitWindow : UserControl, IMDockContent, INotifyPropertyChanged
    {
        /// <summary>初期値リストウィンドウのアイコン画像</summary>
        public static ImageSource DockIcon = new BitmapImage(new Uri($"pack://application:,,,/{nameof(Draverio)}.{nameof(View)};component/Images/Icon/ValInit.png"));

        static ValInitWindow()
        {
            // The shared icon is frozen once, so it cannot change and can be read from any thread.
            DockIcon.Freeze();
        }

        private MDataGridColumn cn_address;                     // アドレス列
        private MDataGridColumn cn_datatype;                    // データ型列
        private MDataGridColumn cn_setvalue;                    // 設定値列

        /// <summary>コンストラクタ</summary>
        public ValInitWindow()
        {
            InitializeComponent();
            this.Focusable = true;

            // ValInitTabItem.Create tells the columns apart by these headers (IvLang).
            var dg = UI_Excel.UI_DataGrid;
            // The address column binds to the item's Name property. The data type column is a
            // combo box whose choices come from each row's own DataTypes.
            cn_address = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 100, Binding = new Binding(nameof(IValInitItem.Name)) };
            cn_datatype = new MDataGridColumn() { E = Enum_MDataGridColumn.ComboBox, Width = 100, Binding = new Binding(nameof(IValInitItem.DataType)), ItemsSourceBinding = new Binding(nameof(IValInitItem.DataTypes)) };
            // The set value column stretches over the remaining width.
            cn_setvalue = new MDataGridColumn() { E = Enum_MDataGridColumn.TextBox, Width = 120, IsStretch = true, Binding = new Binding(nameof(IValInitItem.SetValue)) };
            dg.Columns.Add(cn_address);
            dg.Columns.Add(cn_datatype);
            dg.Columns.Add(cn_setvalue);
            // AutoNewline is switched on once here, and nothing in this file changes it when the
            // tab changes, so every table shows a new-line row.
            dg.AutoNewline = true;
            // The excel's DataContext is the selected tab; its List is rebuilt on every change.
            BindingOperations.SetBinding(dg, MDataGrid.ItemsSourceProperty, new Binding(nameof(ValInitTabItem.List)));
            // IvLang has to follow column creation: it sets the headers the comment above refers
            // to, and it would throw on null fields if it ran earlier.
            IvLang();
        }



        //### ======================================================================================
        //!! ◆◇ 依存関係プロパティ ◇◆
        //### ======================================================================================

        #region Core 依存関係プロパティ

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IValInitSystem), typeof(ValInitWindow),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>表示する初期値システム (プロジェクトの VIS)。null で全タブを閉じます。</summary>
        public IValInitSystem Core
        {
            get { return (IValInitSystem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Passes the change to the instance, so derived classes can override OnCoreChanged.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValInitWindow)
                ((ValInitWindow)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old system before attaching to the new one means only the current
            // Core rebuilds the tabs.
            if (e.OldValue is IValInitSystem)
                ((IValInitSystem)e.OldValue).CollectionChanged -= OnCoreCollectionChanged;
            if (e.NewValue is IValInitSystem)
                ((IValInitSystem)e.NewValue).CollectionChanged += OnCoreCollectionChanged;
            // With a null Core this empties the tab list.
            UpdateTabs();
        }

        #endregion

        #region ItemsSource 依存関係プロパティ

        /// <summary>
        /// The default is one empty array shared by all instances. UpdateTabs sets a new list
        /// rather than editing it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IList<IValInitTabItem>), typeof(ValInitWindow),
            new PropertyMetadata(new IValInitTabItem[0]));
        /// <summary>タブの一覧: 既定の表、ユーザの表の順</summary>
        public IList<IValInitTabItem> ItemsSource
        {
            get { return (IList<IValInitTabItem>)GetValue(ItemsSourceProperty); }
            protected set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion

        #region SelectedItem 依存関係プロパティ

        /// <summary>
        /// There is no change callback here, so switching tabs does not touch the grid's
        /// AutoNewline.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(IValInitTabItem), typeof(ValInitWindow),
            new PropertyMetadata(null));
        /// <summary>選択中のタブ</summary>
        public IValInitTabItem SelectedItem
        {
            get { return (IValInitTabItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではIMDockContentの実装を行います ◇◆
        //### ======================================================================================

        #region IMDockContent

        object IMDockContent.Header
        {
            get { return R.Window_ValInit; }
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

        /// <summary>選択中の初期値項目</summary>
        public IEnumerable<IValInitItem> GetSelectedItems()
        {
            // ToList copies the selection, so the caller's result does not follow later selection
            // changes.
            return UI_Excel.UI_DataGrid.SelectedItems.OfType<IValInitItem>().ToList();
        }

        /// <summary>指定行を選択して画面内に表示します。</summary>
        public void SelectIntoView(int index)
        {
            // Selects through the grid's Select(1, index) call, then scrolls that selection into
            // view.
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
            cn_address.Header = R.ValInitExcel_Address;
            cn_datatype.Header = R.ValInitExcel_DataType;
            cn_setvalue.Header = R.ValInitExcel_SetValue;
            // Core relabels its tables before Items.Refresh, so the refreshed tabs read the new
            // names. With no Core, only the column headers change.
            Core?.IvLang();
            UI_TabBox.Items.Refresh();
            // Notifies the plain name Header, because IMDockContent.Header is implemented
            // explicitly.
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
            // Core is read once so the whole rebuild uses the same system.
            var core = Core;
            var old = ItemsSource.OfType<ValInitTabItem>().ToList();
            var tabs = new List<IValInitTabItem>();
            // The null test is part of the loop condition, so a null Core gives no tabs without a
            // separate branch.
            for (int i = 0; core != null && i < core.Count; i++)
            {
                var list = core[i];
                // Position decides the kind: index 0 is Default and every later index is User.
                // Example: three tables give Default, User, User.
                var e = i == 0 ? Enum_ValInitTabItem.Default : Enum_ValInitTabItem.User;
                // A tab is reused only if both its kind and its table object match. If another
                // table moves to the front, the old first tab's kind no longer fits its new
                // position, so a new tab is made for it.
                tabs.Add(old.FirstOrDefault(t => t.E == e && t.OldList == list) ?? new ValInitTabItem(e, list));
            }
            var selected = SelectedItem;
            ItemsSource = tabs;
            // A dropped or missing selection falls back to the first tab, or to null when there
            // are no tables.
            SelectedItem = tabs.Contains(selected) ? selected : tabs.FirstOrDefault();
            // Dropped tabs are handled after the new list and selection are set. Each one has its
            // ExcelView cleared, then is disposed.
            foreach (var tab in old.Where(t => !tabs.Contains(t)))
            {
                if (tab.ExcelView != null) tab.ExcelView = null;
                tab.Dispose();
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
            // Invoke runs UpdateTabs on the UI thread and waits for it to finish. When called from
            // the UI thread it runs directly.
            this.Dispatcher.Invoke(new Action(UpdateTabs));
        }

        #endregion
    }
}
