/*
 * A vertical StackPanel that shows the direct children of a DemoMenuBarTree node as small buttons.
 * Only children with status One or OneWithLastChildOccupied get a button. Assigning Tree detaches
 * the panel from the old node's Changed event and View, attaches it to the new node, and rebuilds.
 * After that, Insert and Remove events for qualifying children patch the buttons in place, and a
 * Reset event on the node itself rebuilds everything. Buttons are borrowed from and returned to
 * root's heap_mbsbuttons pool, so root must be set before any button is allocated or freed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// コンフィグメニューバー詳細 (垂直方向)
    /// </summary>
    public partial class DemoMenuBarVertical : StackPanel
    {
        //==============================================================================================================================

        /// <summary> メニューバー全体 </summary>
        internal DemoMenuBarSuit root;
        /// <summary> 小ボタン群 </summary>
        private List<DemoMenuBarSmallButton> ui_btns;
        /// <summary> 追加ボタン </summary>
        private DemoMenuAddButton bn_add;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DemoMenuBarVertical()
        {
            // Reset walks this list, so it must exist before anything can trigger Reset. Creating
            // it before InitializeComponent covers property values set from XAML.
            this.ui_btns = new List<DemoMenuBarSmallButton>();
            this.InitializeComponent();
            // Setting Orientation after InitializeComponent makes this local value replace any
            // orientation set in XAML.
            this.Orientation = Orientation.Vertical;
        }

        //--------------------------------------------------------------------------

        /// <summary> 子要素 </summary>
        public DemoMenuBarTree Tree
        {
            get { return (DemoMenuBarTree)this.GetValue(DemoMenuBarVertical.TreeProperty); }
            set { this.SetValue(DemoMenuBarVertical.TreeProperty, value); }
        }
        
        /// <summary> 子要素プロパティ </summary>
        public static readonly DependencyProperty TreeProperty
            = DependencyProperty.Register("Tree", typeof(DemoMenuBarTree), typeof(DemoMenuBarVertical), new PropertyMetadata(null, new PropertyChangedCallback(DemoMenuBarVertical.OnPropertyChanged_Tree)));
        /// <summary> 子要素変更時 </summary>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static dependency-property callback forwards to a virtual instance method, so
            // derived panels can override the reaction.
            if (d is DemoMenuBarVertical) { ((DemoMenuBarVertical)d).OnTreeChanged(e); }
        }
        /// <summary> 子要素変更時 </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old node stops its later changes from reaching this panel and clears
            // its back-reference to this view.
            if (e.OldValue is DemoMenuBarTree)
            {
                var tree = (DemoMenuBarTree)e.OldValue;
                tree.View = null;
                tree.Changed -= this.OnTreeNodeChanged;
            }
            if (e.NewValue is DemoMenuBarTree)
            {
                var tree = (DemoMenuBarTree)e.NewValue;
                // The new node keeps this panel as its View and sends its changes to
                // OnTreeNodeChanged.
                tree.View = this;
                tree.Changed += this.OnTreeNodeChanged;
            }
            // Reset runs even when the new value is null, which empties the panel.
            this.Reset();
        }

        /// <summary>
        /// ツリーノードの変更
        /// </summary>
        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
        {
            // 追加
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Insert)
            {
                // Only direct children of the shown node matter. Changes to deeper nodes are
                // ignored here.
                if (e.Tree.Parent != this.Tree) { return; }
                // This is the same status filter Reset uses, so incremental changes and full
                // rebuilds agree on which nodes get a button.
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.One && e.Tree.E != Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied) { return; }
                
                // The node's position in both ui_btns and Children is the number of earlier
                // siblings that also get a small button.
                var index = 0;
                // For example, siblings [One, other status, One, new node] give index 2, because
                // the node with the other status has no button.
                foreach (var sib in e.Tree.Parent.Children)
                {
                    if (sib == e.Tree) { break; }
                    if (sib.E == Enum_DemoMenuBarTreeStatus.One || sib.E == Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied) { index++; }
                }
                // The button comes from root's shared pool instead of being created here.
                var btn = this.root.heap_mbsbuttons.Alloc();
                btn.Tree = e.Tree;
                // A one-way binding makes every small button follow this panel's IsRemoving flag.
                BindingOperations.SetBinding(btn, DemoMenuBarSmallButton.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay });
                this.ui_btns.Insert(index, btn);

                // Small buttons come before the add button in Children, so the same index is valid
                // in both lists.
                this.Children.Insert(index, btn);
                return;
            }

            // 削除
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Remove)
            {
                // The same filters as Insert apply, so only a node that could have a button is
                // looked up.
                if (e.Tree.Parent != this.Tree) { return; }
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.One && e.Tree.E != Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied) { return; }

                // The button is found by the node it shows. It is taken out of both
                // lists and then handed back to the root's shared heap.
                var index = this.ui_btns.FindIndex(b => b.Tree == e.Tree);
                var btn = this.Children[index] as DemoMenuBarSmallButton;
                // The button leaves Children before it goes back to the pool. A WPF element can
                // have only one parent, so the next Alloc user can add it elsewhere.
                this.Children.RemoveAt(index);
                this.ui_btns.RemoveAt(index);
                this.root.heap_mbsbuttons.Free(btn);
                return;
            }

            // 再セット
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Reset)
            {
                // A Reset event for any other node is ignored. Only a reset of the shown node
                // rebuilds the panel.
                if (e.Tree != this.Tree) { return; }
                this.Reset();
                return;
            }
        }

        //--------------------------------------------------------------------------

        /// <summary> 入替え中フラグ </summary>
        public bool IsRemoving
        {
            // Each small button is bound one-way to this flag, so setting it here changes every
            // button.
            get { return (bool)GetValue(DemoMenuBarVertical.IsRemovingProperty); }
            set { SetValue(DemoMenuBarVertical.IsRemovingProperty, value); }
        }

        /// <summary> 入替え中フラグプロパティ </summary>
        public static readonly DependencyProperty IsRemovingProperty
            = DependencyProperty.Register("IsRemoving", typeof(bool), typeof(DemoMenuBarVertical), new PropertyMetadata(false));

        //==============================================================================================================================

        /// <summary>
        /// リセット
        /// </summary>
        private void Reset()
        {
            // Children are cleared first, so each button is detached from this panel before it
            // returns to the pool.
            this.Children.Clear();
            foreach (var ui in this.ui_btns)
            {
                // Clearing Tree drops each button's link to its old node before another panel
                // reuses it.
                ui.Tree = null;
                this.root.heap_mbsbuttons.Free(ui);
            }
            this.ui_btns = new List<DemoMenuBarSmallButton>();
            // With no tree the panel stays empty, and no add button is shown.
            if (this.Tree == null) { return; }

            // 小ボタン群
            foreach (var tree in this.Tree.Children)
            {
                // Only nodes with these two statuses get a small button. Other children are
                // skipped.
                if (tree.E == Enum_DemoMenuBarTreeStatus.One || tree.E == Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    var ui = this.root.heap_mbsbuttons.Alloc();
                    ui.Tree = tree;
                    BindingOperations.SetBinding(ui, DemoMenuBarSmallButton.IsRemovingProperty, new Binding("IsRemoving") { Source = this, Mode = BindingMode.OneWay });
                    this.ui_btns.Add(ui);
                    this.Children.Add(ui);
                }
            }

            // 追加ボタン
            if (this.bn_add == null)
            {
                this.bn_add = new DemoMenuAddButton();
                this.bn_add.VerticalAlignment = VerticalAlignment.Top;
                this.bn_add.HorizontalAlignment = HorizontalAlignment.Stretch;
                this.bn_add.Height = 20d;
                this.bn_add.Click += this.BN_Add_Click;
            }
            // At this point Children holds only small buttons. The add button therefore appears
            // only with zero, one or two of them: three qualifying children give no add button.
            if (this.Children.Count < 3)
            { this.Children.Add(this.bn_add); }
        }

        /// <summary>
        /// 設定反映
        /// </summary>
        public void ApplyConfig()
        {
            // Passes the apply call on to each small button currently shown.
            foreach (var ui in this.ui_btns) { ui.ApplyConfig(); }
        }

        /// <summary>
        /// 「追加」ボタン
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            // Finds the nearest ConfigMenuBarView above this panel in the element tree. If there
            // is none, the click does nothing.
            var parent = WPFExtends.FindAncestor<Draverio.Dialogs.Configs.Views.ConfigMenuBarView>(this);
            if (parent != null)
            {
                // The node passed on is the one whose children this panel shows.
                parent.BeginAdd(this.Tree);
            }
        }
        
        //==============================================================================================================================
    }
}
