/*
 * Shows a strip of tab labels built from the Top children of a MenuBarTree, with the MenuBar of
 * the selected tab placed beneath them. Three structures stay index-aligned: ui_bars, ui_tops and
 * SP_Top.Children. Reset rebuilds all three from the tree, and the tree's Changed events insert or
 * remove single entries. A SelectedIndex change detaches the previous bar from GD_Main and appends
 * the new one. IsAutoHide and IsShow collapse the bar row or let it overlap nearby content, and
 * each label reads this control's state when it restyles.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// MenuBarSuit.xaml 的互動邏輯
    /// </summary>
    public partial class MenuBarSuit : UserControl
    {
        /// <summary>
        /// Parallel lists: entry i in ui_tops, ui_bars and SP_Top.Children belongs to the same Top
        /// child of Tree, in the order that child has among the Top children.
        /// </summary>
        List<MenuBarTopLabel> ui_tops;
        List<MenuBar> ui_bars;

        /// <summary>
        /// One ContextMenu shared by every OpenSubmenu call; its items are rebuilt on each open.
        /// </summary>
        ContextMenu submenu;

        /// <summary>
        /// 建構函式
        /// </summary>
        public MenuBarSuit()
        {
            // Created before InitializeComponent so any property callback raised from here on
            // finds the lists non-null.
            ui_bars = new List<MenuBar>();
            ui_tops = new List<MenuBarTopLabel>();
            submenu = new ContextMenu();
            //
            InitializeComponent();
        }

        /// <summary>
        /// 必要欄位 - 選單的樹狀結構
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 選單的樹狀結構
        /// </summary>
        public static readonly DependencyProperty TreeProperty
            = DependencyProperty.Register("Tree", typeof(MenuBarTree), typeof(MenuBarSuit), new PropertyMetadata(null, OnPropertyChanged_Tree));
        /// <summary>
        /// Dependency property callbacks are static, so this forwards to the instance; the other
        /// properties use the same pattern.
        /// </summary>
        static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarSuit) ((MenuBarSuit)d).OnTreeChanged(e); }
        /// <summary>
        /// 屬性更改時呼叫
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Clearing View and unsubscribing stops edits to the old tree from reaching this
            // control.
            if (e.OldValue is MenuBarTree) // 解除與舊選單樹的連結
            {
                MenuBarTree old_tree = (MenuBarTree)e.OldValue;
                old_tree.View = null;
                old_tree.Changed -= OnTreeNodeChanged;
            }
            if (e.NewValue is MenuBarTree) // 連結到新的選單樹
            {
                MenuBarTree new_tree = (MenuBarTree)e.NewValue;
                new_tree.View = this;
                new_tree.Changed += OnTreeNodeChanged;
            }
            // Runs even when the new value is null, which leaves the strip empty.
            Reset();
        }
        /// <summary>
        /// 選單樹狀結構改變時
        /// </summary>
        void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            // Only direct children of Tree whose status is Top get a tab; deeper nodes and non-Top
            // children are ignored here.
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                if (e.Tree.Parent != Tree) return;
                if (e.Tree.E != Enum_MenuBarTreeStatus.Top) return;
                // The node's position among its Top siblings is used for all three lists, so the
                // tabs keep the tree's order.
                int index = TopIndexOf(e.Tree);
                MenuBarTopLabel top = new MenuBarTopLabel() { Header = e.Tree.Name };
                MenuBar bar = new MenuBar() { Tree = e.Tree, Label = top };
                top.MouseDown += OnTopLabelMouseDown;
                top.GotKeyboardFocus += OnTopLabelGotKeyboardFocus;
                ui_bars.Insert(index, bar);
                ui_tops.Insert(index, top);
                SP_Top.Children.Insert(index, top);
            }
            else if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != Tree) return;
                if (e.Tree.E != Enum_MenuBarTreeStatus.Top) return;
                // Found the same way as on insert, by counting the Top siblings that precede the
                // node.
                int index = TopIndexOf(e.Tree);
                int selected = SelectedIndex;
                // Deselecting first, while the lists still hold the bar at its old index, lets
                // OnSelectedIndexChanged unmark the label and pull the bar out of GD_Main.
                if (index <= selected) SelectedIndex = -1;
                MenuBar bar = ui_bars[index];
                MenuBarTopLabel top = ui_tops[index];
                top.MouseDown -= OnTopLabelMouseDown;
                top.GotKeyboardFocus -= OnTopLabelGotKeyboardFocus;
                ui_bars.RemoveAt(index);
                ui_tops.RemoveAt(index);
                SP_Top.Children.RemoveAt(index);
                // With four tabs and tab 2 selected: removing tab 1 gives 2 - 1 = 1, so the same
                // bar stays selected. Removing tab 2 gives Min(2, 2) = 2, the tab that slid into
                // its place. With tab 3 selected, removing it gives Min(3, 2) = 2. Removing the
                // only tab gives -1.
                if (index <= selected) SelectedIndex = index < selected ? selected - 1 : Math.Min(selected, ui_tops.Count - 1);
            }
            else if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // Only a reset of the root tree itself triggers a rebuild.
                if (e.Tree != Tree) return;
                Reset();
            }
        }

        /// <summary>
        /// 必要欄位 - 目前選項位置
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 目前選項位置
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty
            = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(MenuBarSuit), new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));
        static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarSuit) ((MenuBarSuit)d).OnSelectedIndexChanged(e); }
        /// <summary>
        /// 屬性更改時呼叫
        /// </summary>
        protected virtual void OnSelectedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            // Both values must be in range for the lists at the time of the change. The selected
            // bar is always the last child added to GD_Main, so removing the last child detaches
            // it.
            if (e.OldValue is int)
            {
                int old_index = (int)e.OldValue;
                if (old_index >= 0 && old_index < ui_tops.Count())
                {
                    ui_tops[old_index].IsSelected = false;
                    GD_Main.Children.RemoveAt(GD_Main.Children.Count - 1);
                }
            }
            if (e.NewValue is int)
            {
                int new_index = (int)e.NewValue;
                if (new_index >= 0 && new_index < ui_tops.Count())
                {
                    ui_tops[new_index].IsSelected = true;
                    // The bar goes into grid row 1 before being appended, which makes it the last
                    // child that the old-index branch removes later.
                    ui_bars[new_index].SetValue(Grid.RowProperty, 1);
                    GD_Main.Children.Add(ui_bars[new_index]);
                }
            }
        }

        /// <summary>
        /// 必要欄位 - 自動隱藏
        /// </summary>
        public bool IsAutoHide
        {
            get { return (bool)GetValue(IsAutoHideProperty); }
            set { SetValue(IsAutoHideProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 自動隱藏
        /// </summary>
        public static readonly DependencyProperty IsAutoHideProperty
            = DependencyProperty.Register("IsAutoHide", typeof(bool), typeof(MenuBarSuit), new PropertyMetadata(false, OnPropertyChanged_IsAutoHide));
        static void OnPropertyChanged_IsAutoHide(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarSuit) ((MenuBarSuit)d).OnIsAutoHideChanged(e); }
        /// <summary>
        /// 屬性更改時呼叫
        /// </summary>
        protected virtual void OnIsAutoHideChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateAutoHide();
        }

        /// <summary>
        /// 必要欄位 - 顯示
        /// </summary>
        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 顯示
        /// </summary>
        public static readonly DependencyProperty IsShowProperty
            = DependencyProperty.Register("IsShow", typeof(bool), typeof(MenuBarSuit), new PropertyMetadata(true, OnPropertyChanged_IsShow));
        static void OnPropertyChanged_IsShow(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarSuit) ((MenuBarSuit)d).OnIsShowChanged(e); }
        /// <summary>
        /// 屬性更改時呼叫
        /// </summary>
        protected virtual void OnIsShowChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateAutoHide();
        }

        /// <summary>
        /// 重設
        /// </summary>
        void Reset()
        {
            // Setting -1 first removes the current bar from GD_Main while the old lists still
            // match its index.
            SelectedIndex = -1;
            foreach (MenuBarTopLabel top in ui_tops)
            {
                top.MouseDown -= OnTopLabelMouseDown;
                top.GotKeyboardFocus -= OnTopLabelGotKeyboardFocus;
            }
            ui_bars = new List<MenuBar>();
            ui_tops = new List<MenuBarTopLabel>();
            SP_Top.Children.Clear();
            if (Tree == null) return;
            // Builds one label and bar per Top child, in tree order. Handlers are attached here
            // and detached in the loop above, so labels from a previous tree stop calling back.
            foreach (MenuBarTree top in Tree.Children)
            {
                if (top.E == Enum_MenuBarTreeStatus.Top)
                {
                    MenuBarTopLabel topper = new MenuBarTopLabel() { Header = top.Name };
                    MenuBar bar = new MenuBar() { Tree = top, Label = topper };
                    topper.MouseDown += OnTopLabelMouseDown;
                    topper.GotKeyboardFocus += OnTopLabelGotKeyboardFocus;
                    ui_bars.Add(bar);
                    ui_tops.Add(topper);
                    SP_Top.Children.Add(topper);
                }
            }
            // The -1 above guarantees a real change, so the callback runs and shows tab 0. With no
            // Top children, 0 is out of range and no bar is shown.
            SelectedIndex = 0;
        }

        /// <summary>
        /// 開啟子選單
        /// </summary>
        public void OpenSubmenu(MenuBarTree t, UIElement placement)
        {
            // Without a placement element the menu opens at the mouse pointer over this control;
            // with one it opens below that element.
            UpdateSubmenu(t);
            if (placement != null)
            {
                this.submenu.PlacementTarget = placement;
                this.submenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            }
            else
            {
                this.submenu.PlacementTarget = this;
                this.submenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            }
            this.submenu.IsOpen = true;
        }

        /// <summary>
        /// 更新子選單
        /// </summary>
        protected void UpdateSubmenu(MenuBarTree t)
        {
            // Rebuilds the whole menu from t's children, recursing through the overload below.
            // Each MenuItem receives only the node's Command.
            this.submenu.Items.Clear();
            foreach (MenuBarTree child in t.Children)
            {
                MenuItem ui_mi = new MenuItem();
                ui_mi.Command = child.Command;
                UpdateSubmenu(child, ui_mi);
                this.submenu.Items.Add(ui_mi);
            }
        }
        /// <summary>
        /// 更新子選單
        /// </summary>
        protected void UpdateSubmenu(MenuBarTree t, MenuItem mi)
        {
            // Depth-first: a node with no children yields an item with no subitems, which ends the
            // recursion.
            mi.Items.Clear();
            foreach (MenuBarTree child in t.Children)
            {
                MenuItem ui_mi = new MenuItem();
                ui_mi.Command = child.Command;
                UpdateSubmenu(child, ui_mi);
                mi.Items.Add(ui_mi);
            }
        }

        /// <summary>
        /// 更新自動隱藏
        /// </summary>
        protected void UpdateAutoHide()
        {
            // Only the auto-hidden, not-shown state collapses the bar row to 0 px; every other
            // state gives it star height.
            if (this.IsAutoHide && !this.IsShow)
            {
                this.RD_1.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                this.RD_1.Height = new GridLength(1, GridUnitType.Star);
            }
            if (this.IsAutoHide && this.IsShow)
            {
                // Auto-hidden but shown: a bottom margin of minus (row height + 5) hands the row's
                // space back to the parent layout so the bar overlaps what follows, and z-index 1
                // draws it on top. Example: RD_1.ActualHeight 60 gives a margin of -65.
                // ActualHeight comes from the last layout pass, so OnRenderSizeChanged calls this
                // again.
                this.Margin = new Thickness(0, 0, 0, -this.RD_1.ActualHeight - 5);
            }
            else if (this.IsAutoHide)
            {
                this.Margin = new Thickness(0, 0, 0, -5);
            }
            else
            {
                this.Margin = new Thickness(0);
            }
            if (this.IsAutoHide && this.IsShow)
            {
                Panel.SetZIndex(this, 1);
            }
            else
            {
                Panel.SetZIndex(this, 0);
            }
            // A label's selected look depends on IsAutoHide and IsShow, so every label restyles.
            foreach (MenuBarTopLabel mtl in ui_tops) mtl.Update();
        }

        /// <summary>
        /// alt按下前的焦點
        /// </summary>
        IInputElement focusbeforealt = null;

        /// <summary>
        /// alt按下
        /// </summary>
        public void AltHere()
        {
            // Does nothing without a valid selection. Focusing the label raises
            // OnTopLabelGotKeyboardFocus, which selects it and shows an auto-hidden bar.
            if (this.SelectedIndex < 0) return;
            if (this.SelectedIndex >= this.ui_tops.Count()) return;
            this.focusbeforealt = Keyboard.FocusedElement;
            Keyboard.Focus(ui_tops[this.SelectedIndex]);
        }
        /// <summary>
        /// alt放開
        /// </summary>
        public void AltReturn()
        {
            // Restores focus only once per AltHere; later calls do nothing until AltHere stores
            // focus again.
            if (this.focusbeforealt != null)
            {
                Keyboard.Focus(this.focusbeforealt);
                this.focusbeforealt = null;
            }
        }

        /// <summary>
        /// 更新所有指令
        /// </summary>
        public void Update(Common.Configs.IAppConfig cfg)
        {
            // Passes the config to every bar, including those not currently shown.
            foreach (MenuBar bar in this.ui_bars)
            {
                bar.Update(cfg);
            }
        }

        /// <summary>
        /// 重新設定語言
        /// </summary>
        public void IvLang()
        {
            // Each Top child of Tree has a label at its position among the Top children in ui_tops.
            int j = 0;
            // Example: children [Top "File", other, Top "Edit"] set ui_tops[0] to File and
            // ui_tops[1] to Edit. This needs a non-null Tree and lists that match it, as Reset and
            // the change events keep them.
            for (int i = 0; i < Tree.Children.Count; i++) 
            {
                MenuBarTree tree = Tree.Children[i];
                if (tree.E != Enum_MenuBarTreeStatus.Top) continue;
                ui_tops[j++].Header = tree.Name;
            }
        }

        /// <summary>
        /// 節點在同層 Top 節點中的位置
        /// </summary>
        int TopIndexOf(MenuBarTree node)
        {
            // Counts the Top siblings before the node. For [Top A, other X, Top B], B gives 1. If
            // the node is not in the list, the count covers every Top sibling, which appends. The
            // node's Parent must be non-null.
            int count = 0;
            for (int i = 0; i < node.Parent.Children.Count; i++)
            {
                MenuBarTree child = node.Parent.Children[i];
                if (child == node) break;
                if (child.E == Enum_MenuBarTreeStatus.Top) count++;
            }
            return count;
        }

        /// <summary>
        /// 上層選單名稱滑鼠按下時
        /// </summary>
        void OnTopLabelMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is MenuBarTopLabel)
            {
                MenuBarTopLabel label = (MenuBarTopLabel)sender;
                // The first press of a double click arrives with ClickCount 1 and has already
                // selected the tab. The second press toggles auto-hide, and IsShow is set to the
                // opposite, so enabling auto-hide hides the bar and disabling it shows the bar.
                if (e.ClickCount == 2)
                {
                    this.IsAutoHide = !this.IsAutoHide;
                    this.IsShow = !this.IsAutoHide;
                }
                else
                {
                    // -1 when the label has already been removed from the strip.
                    int index = this.ui_tops.IndexOf(label);
                    if (index < 0) return;
                    SelectedIndex = index;
                    if (this.IsAutoHide)
                    {
                        this.IsShow = true;
                    }
                }
            }
        }
        /// <summary>
        /// 上層選單名稱獲得焦點時
        /// </summary>
        void OnTopLabelGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus has the same effect as a single click.
            if (sender is MenuBarTopLabel)
            {
                MenuBarTopLabel label = (MenuBarTopLabel)sender;
                int index = this.ui_tops.IndexOf(label);
                if (index < 0) return;
                SelectedIndex = index;
                if (this.IsAutoHide)
                {
                    this.IsShow = true;
                }
            }
        }
        /// <summary>
        /// 根件失去滑鼠焦點時
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // In auto-hide mode, moving the mouse out of the whole control folds the bar away.
            if (this.IsAutoHide)
            {
                this.IsShow = false;
            }
        }
        /// <summary>
        /// 尺寸改變時
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Only the overlapping state depends on the row's measured height, so it is the only
            // state recomputed.
            if (this.IsAutoHide && this.IsShow)
            {
                UpdateAutoHide();
            }
        }
    }
}
