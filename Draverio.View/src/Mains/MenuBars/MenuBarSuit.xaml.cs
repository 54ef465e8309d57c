/*
 * Hosts a menu bar as a row of top labels above one shown bar, mirrored from a MenuBarTree.
 * Setting Tree subscribes to the tree's Changed event and rebuilds everything through Reset. Later
 * Insert and Remove events for Top children of that tree add or drop one label-and-bar pair at the
 * matching position. ui_tops, ui_bars and the SP_Top children stay index-aligned, and
 * SelectedIndex picks which bar sits in GD_Main. IsAutoHide and IsShow drive the row height,
 * margin and z-order in UpdateAutoHide, and the Alt methods move keyboard focus to the selected
 * label and back.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Xml.Linq;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// <para>メニューバーのスイートUIを 表すデータです。</para>
    /// <para>メニューバーは、メニューバーグループと このクラスで 構成されています。</para>
    /// </summary>
    public partial class MenuBarSuit : UserControl
    {
        // ----------
        // 
        // Fields
        // 
        // ----------
        /// <summary>
        /// スイートモジュールを 示す データです。
        /// 変更時に <see cref="OnTreeChanged(DependencyPropertyChangedEventArgs)"/> を呼びます。
        /// </summary>
        public static readonly DependencyProperty TreeProperty;
        /// <summary>
        /// 選択中の インデックスを 示す データです。
        /// 変更時に <see cref="OnSelectedIndexChanged(DependencyPropertyChangedEventArgs)"/> を呼びます。
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty;
        /// <summary>
        /// 自動隠蔽するかを 示す データです。
        /// 変更時に <see cref="OnIsAutoHideChanged(DependencyPropertyChangedEventArgs)"/> を呼びます。
        /// </summary>
        public static readonly DependencyProperty IsAutoHideProperty;
        /// <summary>
        /// 選択した項目を 現に 表示中かを 示す データです。
        /// 変更時に <see cref="OnIsShowChanged(DependencyPropertyChangedEventArgs)"/> を呼びます。
        /// </summary>
        public static readonly DependencyProperty IsShowProperty;

        /// <summary>
        /// トップのラベルの UI要素へのパルスのリストです。
        /// </summary>
        private List<MenuBarTopLabel> ui_tops;
        /// <summary>
        /// MenuBar の UI要素へのパルスのリストです。
        /// </summary>
        private List<MenuBar> ui_bars;
        /// <summary>
        /// 子メニューのための 入れ物のデータです。
        /// </summary>
        private ContextMenu submenu;
        /// <summary>
        /// Alt をクリックした 瞬間の キーボード フォーカスが当たってたデータです。
        /// </summary>
        private IInputElement focusbeforealt;

        // ----------
        // 
        // References
        // 
        // ----------
        /// <summary>
        /// <see cref="MenuBar"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBar> heap_menubars;
        /// <summary>
        /// <see cref="MenuBarTopLabel"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBarTopLabel> heap_toplabels;
        /// <summary>
        /// <see cref="MenuBarGroup"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBarGroup> heap_mbgroups;
        /// <summary>
        /// <see cref="MenuBarVertical"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBarVertical> heap_mbverticals;
        /// <summary>
        /// <see cref="MenuBarButton"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBarButton> heap_mbbuttons;
        /// <summary>
        /// <see cref="MenuBarSmallButton"/> の入れ物です。
        /// </summary>
        internal ObjectHeap<MenuBarSmallButton> heap_mbsbuttons;

        // ----------
        // 
        // Constructor
        // 
        // ----------
        static MenuBarSuit()
        {
            // Defaults are no tree, SelectedIndex -1 (no tab), auto-hide off and shown. WPF calls
            // each change callback only when the effective value really changes, so assigning the
            // current value again runs none of the handlers below.
            MenuBarSuit.TreeProperty = DependencyProperty.Register(
                "Tree",
                typeof(MenuBarTree),
                typeof(MenuBarSuit),
                new PropertyMetadata(null, OnPropertyChanged_Tree));
            MenuBarSuit.SelectedIndexProperty = DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(MenuBarSuit),
                new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));
            MenuBarSuit.IsAutoHideProperty = DependencyProperty.Register(
                "IsAutoHide",
                typeof(bool),
                typeof(MenuBarSuit),
                new PropertyMetadata(false, OnPropertyChanged_IsAutoHide));
            MenuBarSuit.IsShowProperty = DependencyProperty.Register(
                "IsShow",
                typeof(bool),
                typeof(MenuBarSuit),
                new PropertyMetadata(true, OnPropertyChanged_IsShow));
        }
        /// <summary>
        /// <para>メニューバーのスイートUIを 表す コンストラクタです。</para>
        /// <para>メニューバーは、メニューバーグループと このクラスで 構成されています。</para>
        /// </summary>
        public MenuBarSuit()
        {
            // 参照
            this.ui_bars    = new List<MenuBar>();
            this.ui_tops    = new List<MenuBarTopLabel>();
            // The ContextMenu is created once and reused by every OpenSubmenu call; only its items
            // are rebuilt each time.
            this.submenu    = new ContextMenu();
            // There is one heap per element type; the handlers attached below run right after
            // allocation and right before freeing.
            this.heap_menubars      = new ObjectHeap<MenuBar>();
            this.heap_toplabels     = new ObjectHeap<MenuBarTopLabel>();
            this.heap_mbgroups      = new ObjectHeap<MenuBarGroup>();
            this.heap_mbverticals   = new ObjectHeap<MenuBarVertical>();
            this.heap_mbbuttons     = new ObjectHeap<MenuBarButton>();
            this.heap_mbsbuttons    = new ObjectHeap<MenuBarSmallButton>();

            // 初期設定
            // 編集イベントの 設定
            this.heap_menubars.AfterAlloc  += (sender, e) => { e.Object.root = this; };
            // Clearing Tree before the free leaves the freed bar holding no tree node.
            this.heap_menubars.BeforeFree  += (sender, e) => { WPFExtends.ClearParent(e.Object); e.Object.Tree = null; };
            this.heap_toplabels.AfterAlloc += (sender, e)
                                    => {
                                        e.Object.root = this;
                                        // Every top label reports clicks and keyboard focus to
                                        // this suit, which is how choosing a label changes
                                        // SelectedIndex.
                                        e.Object.MouseDown += this.OnTopLabelMouseDown;
                                        e.Object.GotKeyboardFocus += this.OnTopLabelGotKeyboardFocus;
                                    };
            this.heap_toplabels.BeforeFree += (sedner, e)
                                    => {
                                        WPFExtends.ClearParent(e.Object);
                                        // The same handlers are removed before freeing, so a freed
                                        // label can no longer change the selection.
                                        e.Object.MouseDown -= this.OnTopLabelMouseDown;
                                        e.Object.GotKeyboardFocus -= this.OnTopLabelGotKeyboardFocus;
                                    };
            this.heap_mbgroups.AfterAlloc += (sender, e) => { e.Object.root = this; };
            this.heap_mbgroups.BeforeFree += (sender, e) => { e.Object.Tree = null; };
            this.heap_mbverticals  .AfterAlloc += (sender, e) => { e.Object.root = this; };
            this.heap_mbverticals  .BeforeFree += (sender, e) => { e.Object.Tree = null; };
            this.heap_mbbuttons    .AfterAlloc += (sender, e) => { e.Object.Tree = null; };
            this.heap_mbsbuttons   .AfterAlloc += (sender, e) => { e.Object.Tree = null; };
            // 言語切り替えコマンドを 設定
            foreach (IMCommand command in Draverio.Common.App.MC.GetCommands())
            {
                // Each command from App.MC gets a binding on the submenu itself. The ContextMenu
                // opens in its own popup, so routed commands raised by its MenuItems reach these
                // bindings, whose handlers pass the command to MC.Execute and MC.CanExecute.
                CommandBinding cb = new CommandBinding(
                    command,
                    this.SubMenu_CommandBinding_Executed,
                    this.SubMenu_CommandBinding_CanExecute);
                this.submenu.CommandBindings.Add(cb);
            }

            // UI初期化
            this.InitializeComponent();

            // 最上位最適化
            WPFExtends.HighestOptimize(this, true);
        }

        // ----------
        // 
        // Others
        // 
        // ----------
        /// <summary>
        /// <para>見えているメニューバーの ツリー情報です。</para>
        /// <para>メニューバーは、メニューバーグループと このクラスで 構成されています。</para>
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSuit) { ((MenuBarSuit)d).OnTreeChanged(e); }
        }
        /// <summary>
        /// この要素の ツリー情報が 変更されたときの動作を 定義します。
        /// </summary>
        /// <param name="e">変更元の値を含めた イベントデータ</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old tree is unhooked before the new one is hooked, so only the current tree's
            // Changed events reach OnTreeNodeChanged and only that tree has its View pointing
            // here.
            if (e.OldValue is MenuBarTree)
            {
                MenuBarTree old = (MenuBarTree)e.OldValue;
                old.View = null;
                old.Changed -= this.OnTreeNodeChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                MenuBarTree newone = (MenuBarTree)e.NewValue;
                newone.View = this;
                newone.Changed += this.OnTreeNodeChanged;
            }

            // Reset rebuilds all labels and bars from the new tree, or leaves none when the new
            // value is null.
            this.Reset();
        }
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            // Changed events can concern any node, but only Top children directly under this
            // suit's Tree have tabs, so every other node is ignored.
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                if (e.Tree.Parent != this.Tree) { return; }
                if (e.Tree.E != Enum_MenuBarTreeStatus.Top) { return; }

                // 切り取った木に対して UI を 作成
                int index = this.TopIndexOf(e.Tree);
                // TopIndexOf counts the Top siblings before the node. For example, parent children
                // [Top A, other B, new Top C] give index 1, so the label, the bar and the SP_Top
                // child all go in at 1 and the three sequences stay aligned.
                MenuBarTopLabel topLabel = this.heap_toplabels.Alloc();
                MenuBar tree             = this.heap_menubars.Alloc();
                tree.Tree     = e.Tree;
                tree.Label    = topLabel;
                topLabel.Header = e.Tree.Name;
                this.ui_bars.Insert(index, tree);
                this.ui_tops.Insert(index, topLabel);
                this.SP_Top.Children.Insert(index, topLabel);

                return;
            }
            else if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != this.Tree) { return; }
                if (e.Tree.E != Enum_MenuBarTreeStatus.Top) { return; }

                // 切り取った木に対応する UI を 開放
                int index = this.TopIndexOf(e.Tree);
                // The selection is saved before deselecting so it can be shifted back afterwards.
                int selected = this.SelectedIndex;
                // Deselecting first takes the shown bar out of GD_Main while the lists still match.
                if (index <= selected) { this.SelectedIndex = -1; }
                MenuBar       tree   = this.ui_bars[index];
                MenuBarTopLabel topLabel = this.ui_tops[index];
                this.ui_bars.RemoveAt(index);
                this.ui_tops.RemoveAt(index);
                this.SP_Top.Children.RemoveAt(index);
                // Lists and panel are updated before freeing, so the heaps' BeforeFree handlers
                // run on elements no longer indexed here.
                this.heap_menubars.Free(tree);
                this.heap_toplabels.Free(topLabel);
                // Worked cases with tabs [A, B, C] and C selected (2): removing A or B (index < 2)
                // selects 1, which is C again; removing C selects Math.Min(2, 1) = 1. Removing the
                // only tab gives Math.Min(0, -1) = -1, so nothing is selected. Removing a tab
                // after the selected one leaves the selection as it is.
                if (index < selected) { this.SelectedIndex = selected - 1; }
                else if (index == selected) { this.SelectedIndex = Math.Min(index, this.ui_tops.Count - 1); }

                return;
            }
            else if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // A Reset event only counts for this suit's own Tree, and then everything is
                // rebuilt.
                if (e.Tree != this.Tree) { return; }
                this.Reset();
                return;
            }
        }
        /// <summary>
        /// 見えているメニューの インデックスです。
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSuit) { ((MenuBarSuit)d).OnSelectedIndexChanged(e); }
        }
        /// <summary>
        /// この要素の SelectedIndex 値が変更されたときの動作を 定義します。
        /// </summary>
        /// <param name="e">変更元の値を含めた イベントデータ</param>
        protected virtual void OnSelectedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            // The selected bar is appended as the last child of GD_Main, so removing the last
            // child takes it back out. An old index outside ui_tops, such as -1, means no bar was
            // shown, so nothing is removed.
            if (e.OldValue is int)
            {
                int oldone = (int)e.OldValue;
                if (oldone >= 0 && oldone < this.ui_tops.Count())
                {
                    this.ui_tops[oldone].IsSelected = false;
                    this.GD_Main.Children.RemoveAt(GD_Main.Children.Count - 1);
                }
            }
            if (e.NewValue is int)
            {
                int newone = (int)e.NewValue;
                // An index out of range, such as -1, or 0 when there are no tabs, selects nothing
                // and shows no bar.
                if (newone >= 0 && newone < this.ui_tops.Count())
                {
                    this.ui_tops[newone].IsSelected = true;
                    // The shown bar is placed in row 1 of GD_Main.
                    Grid.SetRow(this.ui_bars[newone], 1);
                    this.GD_Main.Children.Add(this.ui_bars[newone]);
                }
            }
        }
        /// <summary>
        /// 自動隠蔽フラグです。
        /// </summary>
        public bool IsAutoHide
        {
            get { return (bool)GetValue(IsAutoHideProperty); }
            set { SetValue(IsAutoHideProperty, value); }
        }
        private static void OnPropertyChanged_IsAutoHide(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSuit) { ((MenuBarSuit)d).OnIsAutoHideChanged(e); }
        }
        /// <summary>
        /// この要素の OnIsAutoHide 値が変更されたときの動作を 定義します。
        /// </summary>
        protected virtual void OnIsAutoHideChanged(DependencyPropertyChangedEventArgs e)
        {
            // Both flags feed the same layout computation, so a change to either one reruns
            // UpdateAutoHide.
            this.UpdateAutoHide();
        }
        /// <summary>
        /// 選択した項目を 現に 表示中かを 示すフラグです。
        /// </summary>
        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }
        private static void OnPropertyChanged_IsShow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarSuit) { ((MenuBarSuit)d).OnIsShowChanged(e); }
        }
        /// <summary>
        /// この要素の OnIsShow 値が変更されたときの動作を 定義します。
        /// </summary>
        protected virtual void OnIsShowChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsShow feeds the same computation as IsAutoHide.
            this.UpdateAutoHide();
        }
        /// <summary>
        /// リセットします。
        /// </summary>
        private void Reset()
        {
            // Deselecting while the old lists are still in place lets OnSelectedIndexChanged
            // unmark the old label and take the old bar out of GD_Main before those lists are
            // replaced.
            this.SelectedIndex = -1;
            this.ui_bars = new List<MenuBar>();
            this.ui_tops = new List<MenuBarTopLabel>();
            this.SP_Top.Children.Clear();
            // Panel children are cleared before the heaps. Then every Top child of Tree gets a new
            // label and bar, in child order.
            this.heap_toplabels.Clear();
            this.heap_menubars.Clear();

            if (this.Tree == null) { return; }

            foreach (MenuBarTree child in this.Tree.Children)
            {
                if (child.E == Enum_MenuBarTreeStatus.Top)
                {
                    MenuBarTopLabel topLabel = this.heap_toplabels.Alloc();
                    MenuBar tree = this.heap_menubars.Alloc();
                    tree.Tree = child;
                    tree.Label = topLabel;
                    topLabel.Header = child.Name;
                    tree.ApplyConfig();
                    this.ui_bars.Add(tree);
                    this.ui_tops.Add(topLabel);
                    this.SP_Top.Children.Add(topLabel);
                }
            }

            // SelectedIndex is -1 at this point, so setting 0 always runs the change handler. With
            // no Top children the index stays 0, but nothing is shown and SelectedTree is null.
            this.SelectedIndex = 0;
        }
        /// <summary>
        /// 子メニューを開きます。
        /// </summary>
        /// <param name="t">開く子メニュー オブジェクト</param>
        public void OpenSubmenu(MenuBarTree t, UIElement placement)
        {
            // The items are rebuilt from t's children before opening, so the popup reflects the
            // tree as it is now.
            this.UpdateSubmenu(t);
            // With a placement element the menu drops below that element; with null it opens at
            // the mouse pointer, relative to this control.
            if (placement != null)
            {
                this.submenu.PlacementTarget = placement;
                this.submenu.Placement = PlacementMode.Bottom;
                this.submenu.IsOpen = true;
            }
            else
            {
                this.submenu.PlacementTarget = this;
                this.submenu.Placement = PlacementMode.MousePoint;
                this.submenu.IsOpen = true;
            }
        }
        /// <summary>
        /// 子メニューを 更新します。
        /// </summary>
        /// <param name="t">更新する子メニュー オブジェクト</param>
        protected void UpdateSubmenu(MenuBarTree t)
        {
            // Old items first have their Command cleared, recursively, so discarded MenuItems stop
            // referencing and listening to those commands.
            foreach (MenuItem mi in this.submenu.Items)
            {
                mi.Command = null;
                this.ClearSubmenu(mi);
            }
            this.submenu.Items.Clear();
            // There is one MenuItem per child, carrying only the child's Command. The overload
            // below recurses, so the item nesting matches the depth of the tree.
            foreach (MenuBarTree child in t.Children)
            {
                MenuItem mi = new MenuItem();
                mi.Command = child.Command;
                this.UpdateSubmenu(child, mi);
                this.submenu.Items.Add(mi);
            }
        }
        /// <summary>
        /// 子メニューを 更新します。
        /// </summary>
        /// <param name="t">更新する子メニュー オブジェクト</param>
        /// <param name="mi">更新する子メニュー アイテム オブジェクト</param>
        protected void UpdateSubmenu(MenuBarTree t, MenuItem mi)
        {
            // Clearing first lets the same MenuItem be refilled; the recursion stops at nodes that
            // have no children.
            mi.Items.Clear();
            foreach (MenuBarTree child in t.Children)
            {
                MenuItem mi_child = new MenuItem();
                mi_child.Command = child.Command;
                this.UpdateSubmenu(child, mi_child);
                mi.Items.Add(mi_child);
            }
        }
        /// <summary>
        /// 子メニューを 全削除させます。
        /// </summary>
        protected void ClearSubmenu(MenuItem mi)
        {
            // This works depth first: children are detached from their commands before the
            // collection is emptied.
            foreach (MenuItem child in mi.Items)
            {
                child.Command = null;
                this.ClearSubmenu(child);
            }
            mi.Items.Clear();
        }
        /// <summary>
        /// 自動隠蔽プロパティに 従って 現在の UI の状態を 更新します。
        /// </summary>
        protected void UpdateAutoHide()
        {
            // Row を 更新
            if (!this.IsAutoHide || this.IsShow)
            {
                // The row keeps its star height unless auto-hide is on and the bar is hidden, in
                // which case it collapses to 0 pixels.
                this.RD_1.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                this.RD_1.Height = new GridLength(0, GridUnitType.Pixel);
            }
            // 全体を更新
            if (this.IsAutoHide && this.IsShow)
            {
                // With auto-hide on and the bar shown, a negative bottom margin of the row's
                // height plus 5 lets the open bar overlap the content below instead of pushing it;
                // for example, ActualHeight 90 gives -95. ActualHeight comes from the last layout
                // pass, which is why OnRenderSizeChanged calls this method again.
                this.Margin = new Thickness(0, 0, 0, -this.RD_1.ActualHeight - 5);
            }
            else if (this.IsAutoHide)
            {
                // With auto-hide on and the bar hidden, only the 5 pixel overlap remains.
                this.Margin = new Thickness(0, 0, 0, -5);
            }
            else
            {
                this.Margin = new Thickness(0);
            }
            // Z-Index を 更新
            if (this.IsAutoHide && this.IsShow)
            {
                // Z-index 1 draws the overlapping bar above its sibling elements while it is open.
                Panel.SetZIndex(this, 1);
            }
            else
            {
                Panel.SetZIndex(this, 0);
            }
            // ラベルを 更新
            foreach (MenuBarTopLabel topLabel in this.ui_tops)
            {
                // Labels are refreshed because their selected look depends on IsAutoHide and
                // IsShow.
                topLabel.Update();
            }
        }
        /// <summary>
        /// Alt キーを 押したときに コントロールの状態を 記録のち、UI にフォーカスさせます。
        /// </summary>
        public void AltHere()
        {
            // Nothing is recorded when no valid tab is selected, so AltReturn then does nothing.
            if (this.SelectedIndex < 0) { return; }
            if (this.SelectedIndex >= this.ui_tops.Count()) { return; }

            this.focusbeforealt = Keyboard.FocusedElement;
            // Focusing the label triggers OnTopLabelGotKeyboardFocus, which shows the bar when
            // auto-hide is on.
            Keyboard.Focus(this.ui_tops[this.SelectedIndex]);
        }
        /// <summary>
        /// Alt キーを 離したときに コントロールの状態を 戻します。
        /// </summary>
        public void AltReturn()
        {
            // The stored element is cleared after use, so a second AltReturn without a new AltHere
            // leaves focus alone.
            if (this.focusbeforealt != null)
            {
                Keyboard.Focus(this.focusbeforealt);
                this.focusbeforealt = null;
            }
        }
        /// <summary>
        /// UI 構造を 作りなおします。
        /// </summary>
        public void ApplyConfig()
        {
            foreach (MenuBar bar in this.ui_bars) { bar.ApplyConfig(); }
        }
        /// <summary>
        /// 親の子のうち、指定した木より前にある Top の数を 返します。
        /// </summary>
        internal int TopIndexOf(MenuBarTree t)
        {
            // t.Parent must not be null. If t is not among its parent's children, the result is
            // the total number of Top children.
            int index = 0;
            foreach (MenuBarTree child in t.Parent.Children)
            {
                if (child == t) { break; }
                if (child.E == Enum_MenuBarTreeStatus.Top) { index++; }
            }
            return index;
        }
        /// <summary>
        /// 選択中のタブの 木です。タブが 選択されていなければ null です。
        /// </summary>
        internal MenuBarTree SelectedTree => this.SelectedIndex >= 0 && this.SelectedIndex < this.ui_bars.Count ? this.ui_bars[this.SelectedIndex].Tree : null;
        /// <summary>
        /// 言語を 入れ替えて、UI テキストを 更新します。
        /// </summary>
        public void IvLang()
        {
            // Tree must be non-null, and ui_tops holds one tab per Top child of Tree, in the same
            // order.
            int top = 0;
            // Non-Top children are refreshed too but have no label, so top advances only on Top
            // children, matching the ui_tops order built by Reset and Insert.
            for (int i = 0; i < this.Tree.Children.Count; i++)
            {
                MenuBarTree  mna = this.Tree.Children[i];
                if (mna.E != Enum_MenuBarTreeStatus.Top) { mna.IvLang(); continue; }
                MenuBarTopLabel content = this.ui_tops [top++];
                
                mna.IvLang();
                // Setting null first makes Header change twice, so anything bound to it updates
                // even when the new name equals the old one.
                content.Header = null;
                content.Header = mna.Name;
            }
        }

        // ----------
        // 
        // Events
        // 
        // ----------
        /// <summary>
        /// Top ラベルを クリックしたときに呼ばれます。
        /// </summary>
        private void OnTopLabelMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is MenuBarTopLabel)) { return; }
            MenuBarTopLabel label = (MenuBarTopLabel)sender;

            // On a double click the first click has already selected this label. The second click
            // toggles auto-hide: turning it on hides the bar, and turning it off shows it.
            if (e.ClickCount == 2)
            {
                this.IsAutoHide = !this.IsAutoHide;
                this.IsShow     = !this.IsAutoHide;
                return;
            }
            // Labels no longer in ui_tops are ignored.
            int i = this.ui_tops.IndexOf(label);
            if (i < 0) { return; }
            this.SelectedIndex = i;
            // Clicking a tab while auto-hide is on opens the bar.
            if (this.IsAutoHide) { this.IsShow = true; }
        }
        /// <summary>
        /// Top ラベルに キーボード フォーカスが当たったときに呼ばれます。
        /// </summary>
        private void OnTopLabelGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(sender is MenuBarTopLabel)) { return; }
            MenuBarTopLabel label = (MenuBarTopLabel)sender;

            int i = this.ui_tops.IndexOf(label);
            if (i < 0) { return; }
            // Focus from the keyboard or from AltHere selects the tab the same way a click does.
            this.SelectedIndex = i;
            if (this.IsAutoHide) { this.IsShow = true; }
        }
        /// <summary>
        /// OnMouseLeave イベントを 処理するときに呼ばれます。 
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Moving the mouse out of the control closes an auto-hidden bar; a bar with auto-hide
            // off stays.
            if (this.IsAutoHide)
            {
                this.IsShow = false;
            }
        }
        /// <summary>
        /// 基礎UI の サイズが変更したときに呼ばれます。
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Only the shown auto-hide state depends on the row's ActualHeight, so only then is
            // the margin recomputed after a resize.
            if (this.IsAutoHide && this.IsShow) { this.UpdateAutoHide(); }
        }

        private void SubMenu_CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Draverio.Common.App.MC.Execute(e.Command);
        }
        private void SubMenu_CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Draverio.Common.App.MC.CanExecute(e.Command);
        }
    }
}
