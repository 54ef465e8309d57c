/*
 * Shows a MenuBarTree node's One and OneWithLastChildOccupied children as a column of
 * MenuBarSmallButtons, kept in ui_btns in the same order as the panel's Children. Setting Tree
 * makes this panel the node's View, subscribes to its Changed event and rebuilds the column.
 * Afterwards, insert and remove events for direct children of those kinds add or drop one button,
 * and a Reset of that node rebuilds everything. Buttons are taken from and returned to
 * root.heap_mbsbuttons, so root must be set before a Tree with such children is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Mains.MenuBars
{
    ///
    /// 控件用于显示MenuBarTreeStatus.One
    /// 
    public partial class MenuBarVertical : StackPanel
    {
        // ============================================================
        // DependencyProperty
        // ============================================================

        public static readonly DependencyProperty TreeProperty
            = DependencyProperty.Register(nameof(Tree), typeof(MenuBarTree), typeof(MenuBarVertical),
                new PropertyMetadata(null, OnPropertyChanged_Tree));
        /// <summary>
        /// Supplies the shared button pool; it is read on every rebuild, insert and remove.
        /// </summary>
        internal MenuBarSuit root;

        // ============================================================
        // Fields
        // ============================================================

        //MenuBarTreeStatus.OneWithLastChildOccupied
        List<MenuBarSmallButton> ui_btns;

        // ============================================================
        // Constructors
        // ============================================================

        public MenuBarVertical()
        {
            this.ui_btns = new List<MenuBarSmallButton>();
            InitializeComponent();
            Orientation = Orientation.Vertical;
            this.HighestOptimize(true);
        }

        // ============================================================
        // Properties
        // ============================================================

        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarVertical)
                ((MenuBarVertical)d).OnTreeChanged(e);
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old node stops pointing at this panel and stops driving it before the new node
            // is bound.
            if (e.OldValue is MenuBarTree)
            {
                MenuBarTree tree = (MenuBarTree)e.OldValue;
                tree.View = null;
                tree.Changed -= OnTreeNodeChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                MenuBarTree tree = (MenuBarTree)e.NewValue;
                tree.View = this;
                tree.Changed += OnTreeNodeChanged;
            }
            // Reset also runs when Tree becomes null, returning every button to the pool.
            Reset();
        }

        // ============================================================
        // Methods：MenuBarTree -> ui
        // ============================================================

        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                // Changed bubbles up from descendants, so only One-type nodes whose parent is this
                // Tree get a button here.
                if (e.Tree.Parent != this.Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MenuBarTreeStatus.One && e.Tree.E != Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    return;
                }
                // The panel index is the number of One-type siblings that precede this node.
                int id = PanelIndexOf(e.Tree);
                var btn = root.heap_mbsbuttons.Alloc();
                btn.Tree = e.Tree;
                ui_btns.Insert(id, btn);
                ((IList)this.Children).Insert(id, btn);
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != this.Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MenuBarTreeStatus.One && e.Tree.E != Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    return;
                }
                // The tree raises Remove before the node leaves Parent.Children, so PanelIndexOf
                // still sees it at its old place.
                int id = PanelIndexOf(e.Tree);
                var btn = Children[id] as MenuBarSmallButton;
                Children.RemoveAt(id);
                ui_btns.RemoveAt(id);
                root.heap_mbsbuttons.Free(btn);
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // Reset events from descendant nodes also arrive here; only a clear of this Tree
                // triggers a rebuild.
                if (e.Tree != this.Tree)
                {
                    return;
                }
                Reset();
            }
        }
        /// <summary>
        /// Example: siblings [One A, Group G, One B, One C] give C the index 2, since G does not
        /// count. If node is not found, the count of all One-type siblings is returned.
        /// </summary>
        private int PanelIndexOf(MenuBarTree node)
        {
            int id = 0;
            foreach (MenuBarTree child in node.Parent.Children)
            {
                if (child == node)
                {
                    break;
                }
                if (child.E == Enum_MenuBarTreeStatus.One || child.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    id++;
                }
            }
            return id;
        }
        private void Reset()
        {
            this.Children.Clear();
            // Each old button is detached from its node before it goes back to the pool. The
            // rebuild then walks Tree.Children in order, so button order follows child order.
            foreach (MenuBarSmallButton mbsb in ui_btns)
            {
                mbsb.Tree = null;
                root.heap_mbsbuttons.Free(mbsb);
            }
            this.ui_btns = new List<MenuBarSmallButton>();
            if (Tree == null)
            {
                return;
            }
            foreach (MenuBarTree child in Tree.Children)
            {
                if (child.E == Enum_MenuBarTreeStatus.One || child.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    MenuBarSmallButton btn = root.heap_mbsbuttons.Alloc();
                    btn.Tree = child;
                    ui_btns.Add(btn);
                    ((IList)this.Children).Add(btn);
                }
            }
        }

        // ============================================================
        // 调整方法
        // ============================================================

        public void ApplyConfig()
        {
            // Forwards to each pooled button currently shown.
            foreach (MenuBarSmallButton mbsb in ui_btns)
            {
                mbsb.ApplyConfig();
            }
        }
    }
}
