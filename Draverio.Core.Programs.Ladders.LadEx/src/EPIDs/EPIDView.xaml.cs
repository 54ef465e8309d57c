/*
 * Presents an EPID object for editing: a tree of pages, a set of panels of which the one matching
 * the selected page is shown, and a row of loop check boxes that add or remove the object's items.
 * Setting Core rebuilds the tree and the check boxes. Selecting a tree node sets Page, which in
 * turn sets Item and switches which panel is visible. Checking or unchecking a box changes
 * Core.Items and then rebuilds both the tree and the boxes, with ck_updating keeping those
 * rebuilds from feeding back into the handlers. The read, write, OK, cancel, help and sub-creation
 * buttons only raise events for the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    /// <summary>
    /// EPIDView.xaml の相互作用ロジック
    /// </summary>
    public partial class EPIDView : UserControl, Common.Programs.Ladders.ILadExViewEx
    {
        /// <summary>
        /// Boxes are kept in creation order, so position i holds the box built for loop index i.
        /// UpdateLoopCheckBoxs relies on this to find an item's box from its LoopIndex.
        /// </summary>
        private List<CheckBox> ck_loops = new List<CheckBox>();
        /// <summary>
        /// True while UpdateLoopCheckBoxs changes the boxes itself, so OnChecked and OnUnchecked
        /// ignore those changes instead of adding or deleting items.
        /// </summary>
        private bool ck_updating = false;

        public EPIDView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// I/Oプロパティ
        /// </summary>
        public EPID Core
        {
            get { return (EPID)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Each change runs OnCoreChanged, which rebuilds the tree and check boxes for the new
        /// object.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(EPID), typeof(EPIDView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EPIDView) { ((EPIDView)d).OnCoreChanged(e); }
        }
        /// <summary>
        /// I/O変更イベント
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Core leaves the tree, the boxes and IsEdit as they were. UpdateTree must only
            // run with a non-null Core because it reads Core.Items.
            if (Core != null)
            {
                UpdateTree();
                UpdateLoopCheckBoxs();
                // IsEdit is true only when the current program's status is Edit; with no program,
                // the lifted comparison against null gives false.
                IsEdit = Common.App.MC.Pro?.Status == Common.Programs.Ladders.Enum_LadStatus.Edit;
            }
        }
        /// <summary>
        /// Setting through the interface casts to EPID, so a value of any other type throws, while
        /// null passes through.
        /// </summary>
        Common.Programs.Ladders.ILadEx Common.Programs.Ladders.ILadExView.Core { get => Core; set => Core = (EPID)value; }

        /// <summary>
        /// EPID要素プロパティ
        /// </summary>
        public EPIDItem Item
        {
            get { return (EPIDItem)this.GetValue(ItemProperty); }
            set { this.SetValue(ItemProperty, value); }
        }
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(EPIDItem), typeof(EPIDView), new PropertyMetadata(null, OnPropertyChanged_Item));
        private static void OnPropertyChanged_Item(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EPIDView) { ((EPIDView)d).OnItemChanged(e); }
        }
        /// <summary>
        /// EPID要素変更イベント
        /// </summary>
        protected virtual void OnItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// ページプロパティ
        /// </summary>
        public EPIDPage Page
        {
            get { return (EPIDPage)this.GetValue(PageProperty); }
            set { this.SetValue(PageProperty, value); }
        }
        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register("Page", typeof(EPIDPage), typeof(EPIDView), new PropertyMetadata(null, OnPropertyChanged_Page));
        private static void OnPropertyChanged_Page(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EPIDView) { ((EPIDView)d).OnPageChanged(e); }
        }
        /// <summary>
        /// ページ変更イベント
        /// </summary>
        protected virtual void OnPageChanged(DependencyPropertyChangedEventArgs e)
        {
            // Home and Finish pages carry no item, so Item becomes null for them.
            Item = Page?.Item;

            // The Home panel is also shown when no page is selected. Each other panel is shown
            // only for its matching page kind; for example, MemoryAttribute shows SP_ArgStart.
            SP_Main.Visibility = (Page == null || Page.E == Enum_EPIDPage.Home ? Visibility.Visible : Visibility.Collapsed);
            SP_Fin.Visibility = (Page?.E == Enum_EPIDPage.Finish ? Visibility.Visible : Visibility.Collapsed);
            SP_Base.Visibility = (Page?.E == Enum_EPIDPage.Loop ? Visibility.Visible : Visibility.Collapsed);
            SP_Argument.Visibility = (Page?.E == Enum_EPIDPage.Argument ? Visibility.Visible : Visibility.Collapsed);
            SP_Self.Visibility = (Page?.E == Enum_EPIDPage.SelfAdjust ? Visibility.Visible : Visibility.Collapsed);
            SP_Fuzzy.Visibility = (Page?.E == Enum_EPIDPage.FuzzyPID ? Visibility.Visible : Visibility.Collapsed);
            SP_ArgStart.Visibility = (Page?.E == Enum_EPIDPage.MemoryAttribute ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// 編集中プロパティ
        /// </summary>
        public bool IsEdit
        {
            get { return (bool)this.GetValue(IsEditProperty); }
            protected set { this.SetValue(IsEditProperty, value); }
        }
        /// <summary>
        /// Defaults to true until OnCoreChanged reads the program status.
        /// </summary>
        public static readonly DependencyProperty IsEditProperty =
            DependencyProperty.Register("IsEdit", typeof(bool), typeof(EPIDView), new PropertyMetadata(true, OnPropertyChanged_IsEdit));
        private static void OnPropertyChanged_IsEdit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EPIDView) { ((EPIDView)d).OnIsEditChanged(e); }
        }
        /// <summary>
        /// 編集中変更イベント
        /// </summary>
        protected virtual void OnIsEditChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// ツリー更新
        /// </summary>
        public void UpdateTree()
        {
            // The tree is frozen while its nodes are cleared and re-added, and released before a
            // node is selected.
            UI_Tree.IsFreeze = true;
            MTreeCore tc = UI_Tree.Core;
            tc.Clear();

            // Home and Finish are top-level nodes. Each item gets a Loop node under Home with four
            // child pages: Argument, FuzzyPID, SelfAdjust and MemoryAttribute. For example, two
            // items give Home, Finish and two Loop nodes of four children each, twelve nodes in
            // all.
            var page0 = new EPIDPage(Core, null, Enum_EPIDPage.Home);
            var core0 = tc.Add(page0);

            var page1 = new EPIDPage(Core, null, Enum_EPIDPage.Finish);
            var core1 = tc.Add(page1);

            foreach (var item in Core.Items)
            {

                var page2 = new EPIDPage(Core, item, Enum_EPIDPage.Loop);
                var core2 = core0.Add(page2);

                var page20 = new EPIDPage(Core, item, Enum_EPIDPage.Argument);
                core2.Add(page20);

                var page21 = new EPIDPage(Core, item, Enum_EPIDPage.FuzzyPID);
                core2.Add(page21);

                var page22 = new EPIDPage(Core, item, Enum_EPIDPage.SelfAdjust);
                core2.Add(page22);

                var page23 = new EPIDPage(Core, item, Enum_EPIDPage.MemoryAttribute);
                core2.Add(page23);

            }

            UI_Tree.IsFreeze = false;
            // The old nodes were cleared, so the selection is reset to Home after every rebuild.
            UI_Tree.SelectedItem = core0;
        }

        /// <summary>
        /// ループチェックボックス更新
        /// </summary>
        public void UpdateLoopCheckBoxs()
        {
            ck_updating = true;

            foreach (var ck in ck_loops)
            {
                // Old boxes are detached from their bindings and data before the panel and the
                // list are emptied.
                BindingOperations.ClearAllBindings(ck);
                ck.DataContext = null;
                ck.Checked += OnChecked;
                ck.Unchecked += OnUnchecked;
            }
            SP_LoopCheckBoxs.Children.Clear();
            ck_loops.Clear();

            // Without a Core no boxes are created, leaving the row empty.
            if (Core == null) { return; }

            // The loop count defaults to 8 and is replaced by the device property EPID_Loops when
            // the device exists and has it. For example, a value of 4 gives boxes for indexes 0 to
            // 3.
            int loops = 8;
            var dropper = Common.App.MC?.Pro?.Device;
            int lpMax = 8;
            if (dropper != null && dropper.Properties.TryGet<int>("EPID_Loops", out lpMax)) loops = lpMax;

            for (int i = 0; i < loops; i++)
            {
                // Each box's DataContext holds its index and, once filled in below, the item that
                // uses it; the box label binds one way to the data's Name.
                var data = new EPIDCheckBoxData(Core, i);

                var ck = new CheckBox();

                var b_content = new Binding("Name") { Mode = BindingMode.OneWay };
                ck.DataContext = data;
                ck.Checked += OnChecked;
                ck.Unchecked += OnUnchecked;
                BindingOperations.SetBinding(ck, CheckBox.ContentProperty, b_content);

                ck_loops.Add(ck);
                SP_LoopCheckBoxs.Children.Add(ck);
            }
            foreach (var item in Core.Items)
            {
                // Items whose LoopIndex falls outside the box count get no box. With 4 boxes, an
                // item at index 5 appears only in the tree.
                if (item.LoopIndex >= 0 && item.LoopIndex < ck_loops.Count())
                {
                    var ck = ck_loops[item.LoopIndex];

                    var data = (ck.DataContext as EPIDCheckBoxData);
                    data.Item = item;
                    // Checking here raises Checked, which ck_updating suppresses.
                    ck.IsChecked = true;
                }
            }
            ck_updating = false;
        }

        /// <summary>
        /// サブ作成イベント
        /// </summary>
        public event RoutedEventHandler CreateSub;

        /// <summary>
        /// データ読み込みイベント
        /// </summary>
        public event RoutedEventHandler Read;

        /// <summary>
        /// データ書きこみイベント
        /// </summary>
        public event RoutedEventHandler Write;

        /// <summary>
        /// OKイベント
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// CANCELイベント
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// HELPイベント
        /// </summary>
        public event RoutedEventHandler Help;

        /// <summary>
        /// Adds an item for the box's loop only when the box has no item yet, so a box re-checked
        /// while its item still exists does nothing. For example, checking box 2 creates an item
        /// named Loop 2.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e)
        {
            if (ck_updating) return;
            if (!(sender is CheckBox)) return;
            var ck = sender as CheckBox;
            if (!(ck.DataContext is EPIDCheckBoxData)) return;
            var data = (EPIDCheckBoxData)ck.DataContext;
            if (data.Item != null) return;

            var item = new EPIDItem(Core);
            item.LoopIndex = data.ID;
            item.Name = $"Loop {item.LoopIndex}";
            Core.Items.Add(item);

            // Both views are rebuilt, which replaces the very box that raised this event.
            UpdateTree();
            UpdateLoopCheckBoxs();
        }
        /// <summary>
        /// Removes the box's item only after the user answers yes to a question; boxes with no item
        /// are ignored.
        /// </summary>
        private void OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (ck_updating) return;
            if (!(sender is CheckBox)) return;
            var ck = sender as CheckBox;
            if (!(ck.DataContext is EPIDCheckBoxData)) return;
            var data = (EPIDCheckBoxData)ck.DataContext;
            if (data.Item == null) return;

            var item = data.Item;
            var res = Common.App.MW.ShowYesNo(Common.Properties.Resources.Quest_DeleteEPIDLoop);
            switch (res)
            {
                case Common.MessageBoxs.Enum_MessageBoxResult.Yes:
                    Core.Items.Remove(item);
                    UpdateTree();
                    UpdateLoopCheckBoxs();
                    break;
                case Common.MessageBoxs.Enum_MessageBoxResult.No:
                    // Re-checking raises Checked, and OnChecked returns early because data.Item is
                    // still set, so no duplicate item is created.
                    ck.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 前のデータボタン押下
        /// </summary>
        private void BN_Prev_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing without a page, without that page's tree node, or when no previous node
            // exists.
            if (Page == null) return;
            var cr = Page.TreeCore;
            if (cr == null) return;
            cr = cr.GetPrevious();
            if (cr == null) return;
            UI_Tree.SelectedItem = cr;
        }

        /// <summary>
        /// 次のデータボタン押下
        /// </summary>
        private void BN_Next_Click(object sender, RoutedEventArgs e)
        {
            // Applies the same checks as BN_Prev_Click, moving to the next node instead.
            if (Page == null) return;
            var cr = Page.TreeCore;
            if (cr == null) return;
            cr = cr.GetNext();
            if (cr == null) return;
            UI_Tree.SelectedItem = cr;
        }
        /// <summary>
        /// サブ作成ボタン押下
        /// </summary>
        /// <summary>
        /// The page follows the node selected in the tree.
        /// </summary>
        private void UI_Tree_Changed(object sender, MTreeViewEventArgs e)
        {
            // If there is no selection, or the node's data is not an EPIDPage, Page becomes null,
            // which shows the Home panel.
            Page = UI_Tree.SelectedItem?.Data as EPIDPage;
        }

        private void BN_CreateSub_Click(object sender, RoutedEventArgs e)
        {
            // Each button event is raised with the view as sender and the button's event args;
            // with no subscriber nothing happens.
            CreateSub?.Invoke(this, e);
        }

        /// <summary>
        /// 取得ボタン押下
        /// </summary>
        private void BN_Read_Click(object sender, RoutedEventArgs e)
        {
            Read?.Invoke(this, e);
        }

        /// <summary>
        /// 転送ボタン押下
        /// </summary>
        private void BN_Write_Click(object sender, RoutedEventArgs e)
        {
            Write?.Invoke(this, e);
        }

        /// <summary>
        /// 起動ボタン押下
        /// </summary>
        private void BN_SelfStart_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// OKボタン押下
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// CANCELボタン押下
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// HELPボタン押下
        /// </summary>
        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            Help?.Invoke(this, e);
        }
    }
}
