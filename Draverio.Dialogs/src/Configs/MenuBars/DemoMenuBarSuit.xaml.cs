/*
 * Shows a menu-bar tree as a row of tab labels, with the bar of the selected label shown beneath
 * them, and keeps the display in step with the tree. Setting Tree subscribes to the tree's Changed
 * event and rebuilds everything through Reset. Later Insert and Remove events for Top children of
 * Tree add or drop a single label and bar pair in place. The pairs come from object heaps whose
 * alloc and free hooks attach and detach the suit and the label handlers. ui_bars, ui_tops and
 * SP_Labels stay parallel, indexed by position among the Top children. SelectedIndex decides which
 * bar sits in GD_Main, and IsAutoHide with IsShow sets the bar row height, margin and z-order.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Dialogs.Configs.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// DemoMenuBarSuit.xaml 的交互逻辑
    /// </summary>
    public partial class DemoMenuBarSuit : UserControl
    {
        #region 构造函数 ========================================================

        public DemoMenuBarSuit()
        {
            // The lists and heaps are created before InitializeComponent, so everything that later
            // touches them already has an instance.
            ui_bars = new List<DemoMenuBar>();
            ui_tops = new List<DemoMenuBarTopLabel>();
            submenu = new ContextMenu();
            heap_menubars = new ObjectHeap<DemoMenuBar>();
            heap_toplabels = new ObjectHeap<DemoMenuBarTopLabel>();
            heap_mbgroups = new ObjectHeap<DemoMenuBarGroup>();
            heap_mbverticals = new ObjectHeap<DemoMenuBarVertical>();
            heap_mbbuttons = new ObjectHeap<DemoMenuBarButton>();
            heap_mbsbuttons = new ObjectHeap<DemoMenuBarSmallButton>();

            // Every bar taken from the heap gets this suit as root. Before it goes back, it is
            // detached from its parent and its tree, so it holds no old node when it is handed out
            // again.
            heap_menubars.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBar> e)
            {
                e.Object.root = this;
            };
            heap_menubars.BeforeFree += delegate (object sender, ObjectHeapEventArgs<DemoMenuBar> e)
            {
                e.Object.ClearParent();
                e.Object.Tree = null;
            };

            // Label handlers are attached on alloc and removed on free. A label that is handed out
            // again therefore never carries two subscriptions to the same handler.
            heap_toplabels.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarTopLabel> e)
            {
                e.Object.root = this;
                e.Object.MouseDown += OnTopLabelMouseDown;
                e.Object.GotKeyboardFocus += OnTopLabelGotKeyboardFocus;
            };
            heap_toplabels.BeforeFree += delegate (object sedner, ObjectHeapEventArgs<DemoMenuBarTopLabel> e)
            {
                e.Object.ClearParent();
                e.Object.MouseDown -= OnTopLabelMouseDown;
                e.Object.GotKeyboardFocus -= OnTopLabelGotKeyboardFocus;
            };

            heap_mbgroups.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarGroup> e)
            {
                e.Object.root = this;
            };
            heap_mbgroups.BeforeFree += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarGroup> e)
            {
                e.Object.Tree = null;
            };
 
            heap_mbverticals.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarVertical> e)
            {
                e.Object.root = this;
            };
            heap_mbverticals.BeforeFree += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarVertical> e)
            {
                e.Object.Tree = null;
            };

            heap_mbbuttons.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarButton> e)
            {
                e.Object.Tree = null;
            };

            heap_mbsbuttons.AfterAlloc += delegate (object sender, ObjectHeapEventArgs<DemoMenuBarSmallButton> e)
            {
                e.Object.Tree = null;
            };

            // The shared context menu gets one binding per command from App.MC. Execute and
            // CanExecute on those commands are forwarded back to App.MC by the two SubMenu
            // handlers.
            foreach (IMCommand command in App.MC.GetCommands())
            {
                var binding = new CommandBinding(command, SubMenu_CommandBinding_Executed, SubMenu_CommandBinding_CanExecute);
                submenu.CommandBindings.Add(binding);
            }

            InitializeComponent();
            // This runs after InitializeComponent, so resources declared in this control's XAML
            // can be found.
            submenu.Style = FindResource("ContextMenuStyle") as Style;
        }

        #endregion

        #region 依赖属性 ========================================================

        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register("Tree",
            typeof(DemoMenuBarTree), typeof(DemoMenuBarSuit),
            new PropertyMetadata(null, OnPropertyChanged_Tree));

        public DemoMenuBarTree Tree
        {
            get
            {
                return (DemoMenuBarTree)GetValue(TreeProperty);
            }
            set
            {
                SetValue(TreeProperty, value);
            }
        }

        /// <summary>
        /// The static callback only forwards to the instance method; every dependency property in
        /// this class follows the same pattern.
        /// </summary>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSuit)
                ((DemoMenuBarSuit)d).OnTreeChanged(e);
        }

        /// <summary>
        /// The old tree is detached from this view and its Changed handler removed before the new
        /// tree is attached. Reset then rebuilds from the new tree, or clears everything when the
        /// new value is null.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DemoMenuBarTree)
            {
                DemoMenuBarTree olddm = (DemoMenuBarTree)e.OldValue;
                olddm.View = null;
                olddm.Changed -= OnTreeNodeChanged;
            }

            if (e.NewValue is DemoMenuBarTree)
            {
                DemoMenuBarTree newdm = (DemoMenuBarTree)e.NewValue;
                newdm.View = this;
                newdm.Changed += OnTreeNodeChanged;
            }

            Reset();
        }

        /// <summary>
        /// Only direct Top children of Tree cause an incremental update. Deeper nodes and non-Top
        /// children are ignored here, and a Reset raised for another node does nothing.
        /// </summary>
        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Insert)
            {
                if (e.Tree.Parent != Tree)
                    return;
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.Top)
                    return;
                // The node is already in Children when Insert is raised, so the Top children before
                // it give the slot in ui_bars, ui_tops and SP_Labels. All three lists must stay
                // parallel with the Top children.
                int index = e.Tree.Parent.Children.TakeWhile(c => c != e.Tree).Count(c => c.E == Enum_DemoMenuBarTreeStatus.Top);
                // The label and the bar are paired: each refers to the same node, the bar keeps a
                // reference to its label, and both follow the suit's IsRemoving through a one-way
                // binding.
                var tl = heap_toplabels.Alloc();
                var mb = heap_menubars.Alloc();
                mb.Tree = e.Tree;
                mb.Label = tl;
                BindingOperations.SetBinding(mb, DemoMenuBar.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay });
                tl.Tree = e.Tree;
                tl.Header = e.Tree.Name;
                BindingOperations.SetBinding(tl, DemoMenuBarTopLabel.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay });
                ui_bars.Insert(index, mb);
                ui_tops.Insert(index, tl);
                SP_Labels.Children.Insert(index, tl);
            }
            else if (e.Action == Enum_DemoMenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != Tree)
                    return;
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.Top)
                    return;
                // The index is found the same way as for Insert, so it relies on the removed node
                // and its preceding siblings still being in Parent.Children when Remove is raised.
                int index = e.Tree.Parent.Children.TakeWhile(c => c != e.Tree).Count(c => c.E == Enum_DemoMenuBarTreeStatus.Top);
                var mb = ui_bars[index];
                var tl = ui_tops[index];
                int sel = SelectedIndex;
                // SelectedIndex is cleared while the lists still hold the old items, so
                // OnSelectedIndexChanged deselects the right label and takes the shown bar out of
                // GD_Main before the indices shift.
                if (index <= sel)
                    SelectedIndex = -1;
                ui_bars.RemoveAt(index);
                ui_tops.RemoveAt(index);
                SP_Labels.Children.RemoveAt(index);
                heap_menubars.Free(mb);
                heap_toplabels.Free(tl);
                // Example: with sel 3 and index 1, the selection returns to 2, which is the same
                // bar. With sel 2, index 2 and three bars, it becomes Min(2, 1) = 1. Removing the
                // only bar gives -1.
                if (index < sel)
                    SelectedIndex = sel - 1;
                else if (index == sel)
                    SelectedIndex = Math.Min(sel, ui_bars.Count - 1);
            }
            else if (e.Action == Enum_DemoMenuBarTreeChangeAction.Reset)
            {
                if (e.Tree != Tree)
                    return;
                Reset();
            }
        }

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(DemoMenuBarSuit),
            new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));

        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSuit)
                ((DemoMenuBarSuit)d).OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// The selected bar is always the last child of GD_Main. Deselecting removes that last
        /// child, and selecting adds the new bar to row 1. Indices outside ui_tops are ignored on
        /// both sides, so -1 shows no bar.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Int32)
            {
                var oldidx = (Int32)e.OldValue;
                if (oldidx >= 0 && oldidx < ui_tops.Count())
                {
                    ui_tops[oldidx].IsSelected = false;
                    GD_Main.Children.RemoveAt(GD_Main.Children.Count - 1);
                }
            }

            if (e.NewValue is Int32)
            {
                var newidx = (Int32)e.NewValue;
                if (newidx >= 0 && newidx < ui_tops.Count())
                {
                    ui_tops[newidx].IsSelected = true;
                    Grid.SetRow(ui_bars[newidx], 1);
                    GD_Main.Children.Add(ui_bars[newidx]);
                }
            }
        }

        public static readonly DependencyProperty IsAutoHideProperty =
            DependencyProperty.Register("IsAutoHide", typeof(bool), typeof(DemoMenuBarSuit),
            new PropertyMetadata(false, OnPropertyChanged_IsAutoHide));

        public bool IsAutoHide
        {
            get
            {
                return (bool)GetValue(IsAutoHideProperty);
            }
            set
            {
                SetValue(IsAutoHideProperty, value);
            }
        }

        private static void OnPropertyChanged_IsAutoHide(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSuit)
                ((DemoMenuBarSuit)d).OnIsAutoHideChanged(e);
        }

        /// <summary>
        /// IsAutoHide and IsShow feed one shared layout routine, so a change to either recomputes
        /// the full state.
        /// </summary>
        protected virtual void OnIsAutoHideChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateAutoHide();
        }

        public static readonly DependencyProperty IsShowProperty =
            DependencyProperty.Register("IsShow", typeof(bool), typeof(DemoMenuBarSuit),
            new PropertyMetadata(true, OnPropertyChanged_IsShow));

        public bool IsShow
        {
            get
            {
                return (bool)GetValue(IsShowProperty);
            }
            set
            {
                SetValue(IsShowProperty, value);
            }
        }

        private static void OnPropertyChanged_IsShow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSuit)
                ((DemoMenuBarSuit)d).OnIsShowChanged(e);
        }

        protected virtual void OnIsShowChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateAutoHide();
        }

        public static readonly DependencyProperty IsRemovingProperty =
            DependencyProperty.Register("IsRemoving", typeof(bool), typeof(DemoMenuBarSuit),
            new PropertyMetadata(false, OnPropertyChanged_IsRemoving));

        public bool IsRemoving
        {
            get
            {
                return (bool)GetValue(IsRemovingProperty);
            }
            set
            {
                SetValue(IsRemovingProperty, value);
            }
        }

        private static void OnPropertyChanged_IsRemoving(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarSuit)
                ((DemoMenuBarSuit)d).OnIsRemovingChanged(e);
        }

        /// <summary>
        /// Nothing happens here; labels and bars take IsRemoving through their own bindings to this
        /// property.
        /// </summary>
        protected virtual void OnIsRemovingChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region 公开方法 ========================================================

        /// <summary>
        /// The selection is cleared first, so the displayed bar leaves GD_Main while the old lists
        /// still index it. New lists replace the old ones and both heaps are cleared.
        /// </summary>
        private void Reset()
        {
            SelectedIndex = -1;
            ui_bars = new List<DemoMenuBar>();
            ui_tops = new List<DemoMenuBarTopLabel>();
            SP_Labels.Children.Clear();
            heap_toplabels.Clear();
            heap_menubars.Clear();

            if (Tree == null)
                return;
            // One label and bar pair is built for each Top child, in tree order. This keeps
            // ui_bars, ui_tops and SP_Labels parallel.
            foreach (DemoMenuBarTree child in Tree.Children)
            {
                if (child.E == Enum_DemoMenuBarTreeStatus.Top)
                {
                    var tl = heap_toplabels.Alloc();
                    var mb = heap_menubars.Alloc();
                    mb.Tree = child;
                    mb.Label = tl;
                    BindingOperations.SetBinding(mb, DemoMenuBar.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay});
                    tl.Tree = child;
                    tl.Header = child.Name;
                    BindingOperations.SetBinding(tl, DemoMenuBarTopLabel.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay});
                    mb.ApplyConfig();
                    ui_bars.Add(mb);
                    ui_tops.Add(tl);
                    SP_Labels.Children.Add(tl);
                }
            }
            // The first tab is selected. When Tree has no Top children, index 0 is out of range
            // and no bar is shown.
            SelectedIndex = 0;
        }

        /// <summary>
        /// With a placement element, the menu opens below that element. Without one, it opens at
        /// the mouse pointer, relative to this suit.
        /// </summary>
        public void OpenSubmenu(DemoMenuBarTree t, UIElement placement)
        {
            UpdateSubmenu(t);
            if (placement != null)
            {
                submenu.PlacementTarget = placement;
                submenu.Placement = PlacementMode.Bottom;
                submenu.IsOpen = true;
                return;
            }
            submenu.PlacementTarget = this;
            submenu.Placement = PlacementMode.MousePoint;
            submenu.IsOpen = true;
        }

        /// <summary>
        /// The single shared context menu is rebuilt on each call. The given node is not an item
        /// itself; only its descendants are, each carrying the node's Command.
        /// </summary>
        protected void UpdateSubmenu(DemoMenuBarTree t)
        {
            submenu.Items.Clear();
            foreach (DemoMenuBarTree child in t.Children)
            {
                var mi = new MenuItem();
                mi.Command = child.Command;
                UpdateSubmenu(child, mi);
                submenu.Items.Add(mi);
            }
        }

        /// <summary>
        /// Recursion mirrors the subtree, clearing any existing items first, so the item depth
        /// matches the tree depth.
        /// </summary>
        protected void UpdateSubmenu(DemoMenuBarTree t, MenuItem mi)
        {
            mi.Items.Clear();
            foreach (DemoMenuBarTree child in t.Children)
            {
                var childitem = new MenuItem();
                childitem.Command = child.Command;
                UpdateSubmenu(child, childitem);
                mi.Items.Add(childitem);
            }
        }

        protected void UpdateAutoHide()
        {
            // The bar row keeps its star height unless auto-hide is on and the bar is hidden. In
            // that case the row collapses to zero and only the labels remain.
            if (!IsAutoHide || IsShow)
                RD_1.Height = new GridLength(1D, GridUnitType.Star);
            else
                RD_1.Height = new GridLength(0D);
            // When auto-hide is on and the bar is shown, the negative bottom margin (row height
            // plus 5) makes the bar overlap the content below instead of pushing it down. ZIndex 1
            // then draws it on top.
            if (IsAutoHide && IsShow)
                Margin = new Thickness(0D, 0D, 0D, -RD_1.ActualHeight - 5D);
            else if (IsAutoHide)
                Margin = new Thickness(0D, 0D, 0D, -5D);
            else
                Margin = new Thickness(0D);
            if (IsAutoHide && IsShow)
                SetValue(Panel.ZIndexProperty, 1);
            else
                SetValue(Panel.ZIndexProperty, 0);

            // Labels refresh through Update after each change, since their look may depend on the
            // auto-hide state.
            foreach (DemoMenuBarTopLabel label in ui_tops)
                label.Update();
        }

        /// <summary>
        /// Keyboard focus moves to the selected label, and the previous focus is stored so
        /// AltReturn can restore it. If no tab is selected, nothing happens.
        /// </summary>
        public void AltHere()
        {
            if (SelectedIndex < 0)
                return;
            if (SelectedIndex >= ui_tops.Count())
                return;
            focusbeforealt = Keyboard.FocusedElement;
            Keyboard.Focus(ui_tops[SelectedIndex]);
        }

        /// <summary>
        /// Focus is restored once and the stored element is cleared, so a second call does nothing.
        /// </summary>
        public void AltReturn()
        {
            if (focusbeforealt != null)
            {
                Keyboard.Focus(focusbeforealt);
                focusbeforealt = null;
            }
        }

        public void ApplyConfig()
        {
            foreach (DemoMenuBar suit in ui_bars)
                suit.ApplyConfig();
        }

        /// <summary>
        /// Refreshes the label headers from the tree names. Only the Top children of Tree have a
        /// label, in the same order as ui_tops.
        /// </summary>
        public void IvLang()
        {
            // Tree must be set, and ui_tops must have at least as many entries as there are Top
            // children.
            var tops = Tree.Children.Where(c => c.E == Enum_DemoMenuBarTreeStatus.Top).ToList();
            for (int i = 0; i < tops.Count; i++)
            {
                var tree = tops[i];
                var label = ui_tops[i];
                label.Tree = tree;
                label.Header = tree.Name;
            }
        }
        #endregion

        #region 私有事件 ========================================================

        private void OnTopLabelMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A press inside a DemoMenuRemoveButton is left to that button and does not select
                // the tab. An exception while searching for the ancestor is swallowed, and
                // selection then goes ahead.
                if (e.OriginalSource is FrameworkElement)
                {
                    DemoMenuRemoveButton button = ((FrameworkElement)e.OriginalSource).FindAncestor<DemoMenuRemoveButton>();
                    if (button != null)
                        return;
                }
            }
            catch(Exception)
            {

            }

            if (sender is DemoMenuBarTopLabel)
            {
                DemoMenuBarTopLabel label = (DemoMenuBarTopLabel)sender;
                // A double click toggles auto-hide and sets IsShow to the opposite. Turning
                // auto-hide on hides the bar, and turning it off shows it.
                if (e.ClickCount == 2)
                {
                    IsAutoHide = !IsAutoHide;
                    IsShow = !IsAutoHide;
                    return;
                }
                var index = ui_tops.IndexOf(label);
                if (index < 0)
                    return;
                SelectedIndex = index;
                if (IsAutoHide)
                    IsShow = true;
            }
        }

        /// <summary>
        /// A label gaining focus, for example through AltHere, selects its bar and reveals it when
        /// auto-hide is on.
        /// </summary>
        private void OnTopLabelGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is DemoMenuBarTopLabel)
            {
                DemoMenuBarTopLabel label = (DemoMenuBarTopLabel)sender;
                var index = ui_tops.IndexOf(label);
                if (index < 0)
                    return;
                SelectedIndex = index;
                if (IsAutoHide)
                    IsShow = true;
            }
        }
        #endregion

        #region 事件 ========================================================

        /// <summary>
        /// In auto-hide mode, the bar hides as soon as the pointer leaves the suit.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (IsAutoHide)
                IsShow = false;
        }
        /// <summary>
        /// ActualHeight of the bar row changes with layout, so the overlap margin is recomputed
        /// after a resize while the auto-hidden bar is showing.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (IsAutoHide && IsShow)
                UpdateAutoHide();
        }

        private void SubMenu_CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MC.Execute(e.Command);
        }

        private void SubMenu_CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = App.MC.CanExecute(e.Command);
        }

        /// <summary>
        /// Adding starts from the root Tree through the nearest ConfigMenuBarView ancestor. Without
        /// such an ancestor, nothing happens.
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            var v = this.FindAncestor<ConfigMenuBarView>();
            v?.BeginAdd(Tree);
        }
        #endregion

        #region 组件 ========================================================
        /// <summary>
        /// The suit's own heaps supply the label and bar pairs; Reset clears them and each Remove
        /// returns one pair.
        /// </summary>
        ObjectHeap<DemoMenuBar> heap_menubars;
        ObjectHeap<DemoMenuBarTopLabel> heap_toplabels;

        /// <summary>
        /// These heaps are internal and only given root and Tree hooks here; nothing in this file
        /// allocates from them.
        /// </summary>
        internal ObjectHeap<DemoMenuBarGroup> heap_mbgroups;
        internal ObjectHeap<DemoMenuBarVertical> heap_mbverticals;
        internal ObjectHeap<DemoMenuBarButton> heap_mbbuttons;
        internal ObjectHeap<DemoMenuBarSmallButton> heap_mbsbuttons;

        #endregion

        #region 成员 ========================================================
        /// <summary>
        /// These lists are parallel, with entry i holding the bar and label of the i-th Top child
        /// of Tree.
        /// </summary>
        List<DemoMenuBar> ui_bars;
        List<DemoMenuBarTopLabel> ui_tops;

        ContextMenu submenu;

        /// <summary>
        /// This holds the element that had focus when AltHere last moved focus, kept until
        /// AltReturn uses it.
        /// </summary>
        IInputElement focusbeforealt;
        #endregion
    }
}
