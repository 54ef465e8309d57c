/*
 * Hosts a dockable WPF view of one Interaction object, with a list tab backed by a data grid and
 * an occupancy tab laid out in grids of 8 or 10 cells per row. Setting Core subscribes the window
 * to that object's PropertyChanged. Compile-wait and item changes then redraw the mask and the
 * occupancy table on the dispatcher thread. SelectedFilter decides whether occupancy is fetched
 * for all types or for one base type. A keyword from the search box, or passed to Search, is
 * resolved through Core.Parent.VS and matched against the rows of the selected tab; the matching
 * cell is then selected and scrolled to the center.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.ToolBars;
using Draverio.Core.Programs.Values;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.View.Mains.ValLists.Interactions;
using Draverio.View.Mains.ValLists.ValElems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using static Draverio.Common.App;
using R = Draverio.Common.Properties.Resources;
using RTC = Draverio.Core.Programs.Values.ValBaseType;

namespace Draverio.View.Mains.ValLists
{
    /// <summary>
    /// 相互関係ウィンドウ
    /// </summary>
    public partial class InteractionWindow : UserControl, IMDockContent, INotifyPropertyChanged
    {
        /// <summary>相互関係ウィンドウのアイコン画像</summary>
        public static ImageSource DockIcon = new BitmapImage(new Uri($"pack://application:,,,/{nameof(Draverio)}.{nameof(View)};component/Images/Icon/ValElem.png"));
        /// <summary>フィルター対象リスト</summary>
        private static IList _FilterList = new object[] { new ValElemAllFilter() }.Concat(RTC.ListFilter.Select(b => new ValElemBaseFilter(b))).ToList();



        /// <summary>
        /// The static field initializers above run before this body, so DockIcon already holds the
        /// loaded image here.
        /// </summary>
        static InteractionWindow()
        {
            // Freezing makes the shared icon read-only, so it can be used from any thread and by
            // every window instance.
            DockIcon.Freeze();
        }

        /// <summary>コンストラクタ</summary>
        public InteractionWindow()
        {
            InitializeComponent();
            this.Focusable = true;

            // タブの一覧
            TabList = new List<InteractionTabItem>()
            {
                new InteractionTabItem(this, Enum_InteractionTabItem.List),
                new InteractionTabItem(this, Enum_InteractionTabItem.Occupied),
            };

            // The TabList assignment above has already run OnTabListChanged, which selected the
            // first tab (List) before these handlers are attached.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }



        //### ======================================================================================
        //!! ◆◇ 依存関係プロパティ ◇◆
        //### ======================================================================================

        #region Core 依存関係プロパティ








        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(Interaction), typeof(InteractionWindow),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Null is allowed: the mask then stays collapsed and UpdateOccupied clears the occupancy
        /// table.
        /// </summary>
        public Interaction Core
        {
            get { return (Interaction)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }



        /// <summary>
        /// Dependency property callbacks are static, so this one forwards to the instance method,
        /// which subclasses may override; the other callbacks below follow the same pattern.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnCoreChanged(e);
        }




        /// <summary>
        /// The old object is unhooked before the new one is hooked, so a replaced Interaction no
        /// longer drives this window; without this, changes on a detached object would still redraw
        /// the mask and table.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Interaction)
                ((Interaction)e.OldValue).PropertyChanged -= OnCorePropertyChanged;

            if (e.NewValue is Interaction)
                ((Interaction)e.NewValue).PropertyChanged += OnCorePropertyChanged;

            // Both are refreshed at once because swapping the object raises no PropertyChanged of
            // its own, and the new object's WaitCompile and items can differ.
            ShowOrHideMask();
            UpdateOccupied();
        }




        #endregion

        #region FilterList 依存関係プロパティ







        /// <summary>
        /// The default is the static _FilterList: an all-types entry followed by one entry per
        /// RTC.ListFilter base type. _FilterList must stay declared above this field, because
        /// static initializers run in order and would otherwise read null.
        /// </summary>
        public static readonly DependencyProperty FilterListProperty = DependencyProperty.Register(nameof(FilterList), typeof(IList), typeof(InteractionWindow),
            new PropertyMetadata(_FilterList, OnPropertyChanged_FilterList));
        public IList FilterList
        {
            get { return (IList)GetValue(FilterListProperty); }
            set { SetValue(FilterListProperty, value); }
        }



        private static void OnPropertyChanged_FilterList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnFilterListChanged(e);
        }




        protected virtual void OnFilterListChanged(DependencyPropertyChangedEventArgs e) { }




        #endregion

        #region TabList 依存関係プロパティ







        public static readonly DependencyProperty TabListProperty = DependencyProperty.Register(nameof(TabList), typeof(IList<InteractionTabItem>), typeof(InteractionWindow),
            new PropertyMetadata(new List<InteractionTabItem>(), OnPropertyChanged_TabList));
        public IList<InteractionTabItem> TabList
        {
            get { return (IList<InteractionTabItem>)GetValue(TabListProperty); }
            set { SetValue(TabListProperty, value); }
        }



        private static void OnPropertyChanged_TabList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnTabListChanged(e);
        }




        /// <summary>
        /// Whenever the tab list is replaced, its first tab becomes selected; an empty list gives
        /// null, and Search then does nothing.
        /// </summary>
        protected virtual void OnTabListChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedTab = TabList.FirstOrDefault();
        }




        #endregion

        #region SelectedFilter 依存関係プロパティ







        /// <summary>
        /// The default is the first _FilterList element, the all-types filter, so a new window
        /// shows occupancy for every type.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty = DependencyProperty.Register(nameof(SelectedFilter), typeof(object), typeof(InteractionWindow),
            new PropertyMetadata(_FilterList[0], OnPropertyChanged_SelectedFilter));
        public object SelectedFilter
        {
            get { return GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }



        private static void OnPropertyChanged_SelectedFilter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnSelectedFilterChanged(e);
        }




        /// <summary>
        /// Changing the filter refetches the occupancy table from Core with the new filter.
        /// </summary>
        protected virtual void OnSelectedFilterChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateOccupied();
        }




        #endregion

        #region SelectedTab 依存関係プロパティ







        public static readonly DependencyProperty SelectedTabProperty = DependencyProperty.Register(nameof(SelectedTab), typeof(InteractionTabItem), typeof(InteractionWindow),
            new PropertyMetadata(null, OnPropertyChanged_SelectedTab));
        public InteractionTabItem SelectedTab
        {
            get { return (InteractionTabItem)GetValue(SelectedTabProperty); }
            set { SetValue(SelectedTabProperty, value); }
        }



        private static void OnPropertyChanged_SelectedTab(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnSelectedTabChanged(e);
        }




        protected virtual void OnSelectedTabChanged(DependencyPropertyChangedEventArgs e) { }




        #endregion

        #region Text2Find 依存関係プロパティ







        /// <summary>
        /// Holds the keyword last confirmed with Return; the Find button searches with this stored
        /// value.
        /// </summary>
        public static readonly DependencyProperty Text2FindProperty = DependencyProperty.Register(nameof(Text2Find), typeof(string), typeof(InteractionWindow),
            new PropertyMetadata(string.Empty, OnPropertyChanged_Text2Find));
        public string Text2Find
        {
            get { return (string)GetValue(Text2FindProperty); }
            set { SetValue(Text2FindProperty, value); }
        }



        private static void OnPropertyChanged_Text2Find(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InteractionWindow)
                ((InteractionWindow)d).OnText2FindChanged(e);
        }




        protected virtual void OnText2FindChanged(DependencyPropertyChangedEventArgs e) { }




        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではIMDockContentの実装を行います ◇◆
        //### ======================================================================================

        #region IMDockContent

        object IMDockContent.Header
        {
            // The dock header text comes from the resource string R.Window_Interaction.
            get { return R.Window_Interaction; }
        }
        ImageSource IMDockContent.Icon
        {
            get { return DockIcon; }
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではウィンドウの表示と操作を行います ◇◆
        //### ======================================================================================

        #region 表示

        /// <summary>Core.WaitCompileの値に応じてMaskの表示/非表示を切り替えます。</summary>
        public void ShowOrHideMask()
        {
            // The mask is visible only while Core reports WaitCompile as true; a null Core counts
            // as false, so the mask is hidden.
            BD_Mask.Visibility = (Core?.WaitCompile ?? false) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region 操作

        /// <summary>使用状況表を更新します。</summary>
        public void UpdateOccupied()
        {
            // The filter's type picks the query: the all-types filter asks for all occupancy, a
            // base filter asks for its Bas only, and any other object clears the table.
            if (SelectedFilter is ValElemAllFilter)
            {
                var core = Core?.GetOccupiedAll();
                UI_Occupied.Core = core;
            }
            else if (SelectedFilter is ValElemBaseFilter)
            {
                var fil = (ValElemBaseFilter)SelectedFilter;
                // A null Core yields null here as well, so the table is cleared.
                var core = Core?.GetOccupied(fil.Bas);
                UI_Occupied.Core = core;
            }
            else
                UI_Occupied.Core = null;
        }



        /// <summary>一つ前の検索結果にジャンプする</summary>
        public void FindPrevious()
        {
            // With row 0 selected, 0 - 1 is -1 and the method returns, so the selection never
            // moves above the first row.
            if (UI_Items.UI_DataGrid.SelectedRow - 1 < 0)
                return;

            // NavigateSelection follows SelectLine so that the grid moves to the new row; for
            // example, row 4 becomes row 3.
            UI_Items.UI_DataGrid.SelectLine(UI_Items.UI_DataGrid.SelectedRow - 1);
            UI_Items.NavigateSelection();
        }



        /// <summary>一つ後の検索結果にジャンプする</summary>
        public void FindNext()
        {
            if (UI_Items.UI_DataGrid.SelectedRow + 1 < 0)
                return;

            // Moves one row down, for example from row 3 to row 4, and then navigates to it as
            // FindPrevious does.
            UI_Items.UI_DataGrid.SelectLine(UI_Items.UI_DataGrid.SelectedRow + 1);
            UI_Items.NavigateSelection();
        }





        /// <summary>アプリケーションから、アピアランスの設定を適用する</summary>
        public void ApplyConfig()
        {
            // DataGridのアピアランス適用
            var dgc = new DataGridConfigurator();
            // The DataGrid configurator is applied to this window's grid instance.
            dgc.ApplyConfig(UI_Items.UI_DataGrid);

            // ListGridのアピアランス適用
            var lgconfig = new ListGridConfigurator();
            // Unlike the DataGrid configurator, this call takes no control; it writes into the
            // ListGrid view types named inside it.
            lgconfig.ApplyConfig();
        }

        #endregion

        #region 検索

        /// <summary>表示中のタブのリストを検索し、該当箇所を選択します。</summary>
        /// <param name="keyword">検索対象デバイス名</param>
        /// <param name="nearest">最も近い位置を拡張探索するかどうかの指定</param>
        public void Search(string keyword, bool nearest)
        {
            // The selected tab decides which list is scanned. The type of the out variable,
            // InteractionItem or InteractionOccupiedItem, chooses the SearchList overload.
            if (SelectedTab?.E == Enum_InteractionTabItem.List)
            {
                // Takes a snapshot of the grid's current items, which is searched from index 0.
                var list = UI_Items.UI_DataGrid.Items.Cast<object>().ToList();
                InteractionItem hititem;
                int hitx, hity;
                if (SearchList(keyword, nearest, list, 0, out hititem, out hitx, out hity))
                {
                    // For the list tab, hitx is always 1 and hity is the row index.
                    UI_Items.UI_DataGrid.Select(hitx, hity);
                    UI_Items.UI_DataGrid.SelectIntoCenter();
                }
            }
            else if (SelectedTab?.E == Enum_InteractionTabItem.Occupied)
            {
                var list = UI_Occupied.List.Cast<object>().ToList();
                InteractionOccupiedItem hititem;
                int hitx, hity;
                if (SearchList(keyword, nearest, list, 0, out hititem, out hitx, out hity))
                {
                    // Only the visible grid, LG_8 or LG_10, is selected; its column and row come
                    // from SearchList, which computed them with that grid's row width.
                    if (UI_Occupied.LG_8.Visibility == Visibility.Visible)
                    {
                        UI_Occupied.LG_8.Select(hitx, hity);
                        UI_Occupied.LG_8.SelectIntoCenter();
                    }
                    else if (UI_Occupied.LG_10.Visibility == Visibility.Visible)
                    {
                        UI_Occupied.LG_10.Select(hitx, hity);
                        UI_Occupied.LG_10.SelectIntoCenter();
                    }
                }
            }
        }



        /// <summary>指定したリストを検索します。</summary>
        /// <param name="keyword">検索対象デバイス名</param>
        /// <param name="nearest">最も近い位置を拡張探索するかどうかの指定</param>
        /// <param name="list">リスト表示の内容リスト</param>
        /// <param name="startindex">検索開始位置</param>
        /// <param name="hititem">該当アイテムを受け取る変数</param>
        /// <param name="hitx">X位置を受け取る変数</param>
        /// <param name="hity">Y位置を受け取る変数</param>
        protected bool SearchList(string keyword, bool nearest, IList list, int startindex, out InteractionItem hititem, out int hitx, out int hity)
        {
            // 検索対象の一時変数
            var tarval = this.Core?.Parent.VS[keyword];

            // 結果変数を初期化
            hititem = null;
            // If Core is null or the keyword lookup gives null, tarval is null and no row can
            // match, so the method returns false with these -1 values.
            hitx = -1;
            hity = -1;

            // 指定位置から最後までを検索
            for (int i = startindex; i < list.Count; i++)
            {
                // Rows that are not InteractionItem are skipped.
                var itm = list[i] as InteractionItem;
                if (itm != null && tarval != null)
                {
                    // インデックス
                    var hitidx = itm.Address?.LadVal?.Store?.Parent;
                    // Each row is compared through the object reached by
                    // Address.LadVal.Store.Parent; a null anywhere in that chain leaves the row
                    // out.
                    if (hitidx != null)
                    {
                        // 主体一性
                        if (hitidx == tarval)
                        {
                            // The first exact match ends the search at once, even if a nearest
                            // candidate was stored earlier.
                            hititem = itm;
                            hitx = 1;
                            hity = i;
                            return true;
                        }

                        // 最接 且つ 種別一性
                        else if (nearest && hitidx.Bas.E == tarval.Bas.E)
                        {
                            // ヒットリストに該当無し 又は 遠い位置に存在
                            var backidx = hititem?.Address?.LadVal?.Store?.Parent;
                            // Without an exact match, the row of the same base type with the
                            // closest Idx wins. Example: target Idx 100, row 2 has 90 and row 5
                            // has 105; row 2 is kept first (distance 10), then row 5 replaces it
                            // (5 < 10). Because the comparison is strict, the earlier row wins a
                            // tie.
                            if (backidx == null || Math.Abs(backidx.Idx - tarval.Idx) > Math.Abs(hitidx.Idx - tarval.Idx))
                            {
                                hititem = itm;
                                hitx = 1;
                                hity = i;
                            }
                        }
                    }
                }
            }

            // ヒット状態、ヒット項目非null から判断
            return hititem != null;
        }

        /// <summary>指定したリストを検索します。</summary>
        /// <param name="keyword">検索対象デバイス名</param>
        /// <param name="nearest">最も近い位置を拡張探索するかどうかの指定</param>
        /// <param name="list">リスト表示の内容リスト</param>
        /// <param name="startindex">検索開始位置</param>
        /// <param name="hititem">該当アイテムを受け取る変数</param>
        /// <param name="hitx">X位置を受け取る変数</param>
        /// <param name="hity">Y位置を受け取る変数</param>
        protected bool SearchList(string keyword, bool nearest, IList list, int startindex, out InteractionOccupiedItem hititem, out int hitx, out int hity)
        {
            // 検索対象の一時変数
            var tarval = this.Core?.Parent.VS[keyword];

            // 結果変数を初期化
            bool hit = false;
            // The hit flag, not hititem, records whether a candidate is held, and it is checked
            // before hititem.Address is read.
            hititem = default(InteractionOccupiedItem);
            hitx = -1;
            hity = -1;

            // 一時変数
            int bycs;
            // The row width follows the visible grid; with neither grid visible there is no layout
            // to map an index onto, so the search ends with false.
            if (UI_Occupied.LG_8.Visibility == Visibility.Visible)
                bycs = 8;
            else if (UI_Occupied.LG_10.Visibility == Visibility.Visible)
                bycs = 10;
            else
                return false;

            // 指定位置から最後までを検索
            for (int i = startindex; i < list.Count; i++)
            {
                if (list[i] is InteractionOccupiedItem)
                {
                    var itm = (InteractionOccupiedItem)list[i];
                    // Only cells whose ValType matches the target's base type compete, and the
                    // cell's Address is compared with the target's Idx.
                    if (tarval != null && itm.Core != null && itm.Core.ValType.E == tarval.Bas.E)
                    {
                        // アドレス
                        var hitadr = itm.Address;
                        if (hitadr == tarval.Idx)
                        {
                            hit = true;
                            hititem = itm;
                            // The flat index is split into cell coordinates: index 23 gives x 7, y
                            // 2 with 8 cells per row, and x 3, y 2 with 10 cells per row.
                            hitx = i % bycs;
                            hity = i / bycs;
                            return true;
                        }
                        else if (nearest)
                        {
                            // Nearest mode keeps the cell whose Address is closest to Idx; on a
                            // tie the earlier cell stays.
                            if (!hit || Math.Abs(hititem.Address - tarval.Idx) > Math.Abs(hitadr - tarval.Idx))
                            {
                                hit = true;
                                hititem = itm;
                                hitx = i % bycs;
                                hity = i / bycs;
                            }
                        }
                    }
                }
            }

            // ヒット状態、ヒット項目非null から判断
            return hit;
        }

        #endregion



        //### ======================================================================================
        //!! ◆◇ この領域ではInteractionWindowが応答を受け取るイベント処理を行います ◇◆
        //### ======================================================================================

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; with no subscribers, nothing happens.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        #endregion

        #region Core

        /// <summary>
        /// This runs on whatever thread Core raises the event on. Dispatcher.Invoke runs each
        /// update on the window's thread and blocks the raising thread until the update is done.
        /// </summary>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // WaitCompileの変更、ウィンドウマスクの非表示イベント
            if (e.PropertyName.Equals(nameof(Core.WaitCompile)))
                this.Dispatcher.Invoke(new Action(ShowOrHideMask));

            // ItemsのNotifyCollection変更、Itemsの置き換え
            if (e.PropertyName.Equals("Items"))
                this.Dispatcher.Invoke(new Action(UpdateOccupied));
        }

        #endregion

        #region MU_InteractionWindow

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-attached, so the toolbar is built only
            // on the first load.
            if (UI_ToolBar.Tree == null)
            {
                var tree = new MToolBarTree();
                // The first group holds one expand/collapse entry with three child commands; the
                // second group holds Search.
                var expand = tree.AddG().AddO();
                expand.Command = MC.GetCommand(Enum_MUICommand.GI_ExpandCollapse);
                expand.AddO().Command = MC.GetCommand(Enum_MUICommand.ExpandAll);
                expand.AddO().Command = MC.GetCommand(Enum_MUICommand.Expand);
                expand.AddO().Command = MC.GetCommand(Enum_MUICommand.CollapseAll);
                tree.AddG().AddO().Command = MC.GetCommand(Enum_MUICommand.Search);
                UI_ToolBar.Tree = tree;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region ExpandToolBar

        private void BN_Find_Click(object sender, RoutedEventArgs e)
        {
            // Searches with the stored Text2Find in nearest mode, so without an exact hit the
            // closest address of the same type is selected.
            Search(Text2Find, true);
        }

        #endregion

        #region SearchBox

        private void OnTextBox2FindKeyDown(object sender, KeyEventArgs e)
        {
            // 場面検査
            if (sender is TextBox == false)
                return;
            var textbox = (TextBox)sender;

            // 押下キー検査
            if (e.Key != Key.Return)
                return;

            // 実行
            Text2Find = textbox.Text;
            // The keyword is stored first. The search then runs on the dispatcher after a 200 ms
            // pause on a worker thread and reads Text2Find at that moment, so the key handler
            // returns without waiting.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(200);
                this.Dispatcher.Invoke(new Action(() => Search(Text2Find, true)));
            });
        }

        #endregion
    }
}
