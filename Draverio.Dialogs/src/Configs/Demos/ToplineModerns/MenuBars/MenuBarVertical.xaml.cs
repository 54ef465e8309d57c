/*
 * Shows the One children of a MenuBarTree as a vertical stack of MenuBarSmallButton controls.
 * Binding Tree sets the node's View to this panel, which MenuBarTree's keyboard navigation uses to
 * treat the node as a column; it also subscribes to the node's Changed event and rebuilds the
 * stack. Insert and remove events add or drop one button at the position counted by ButtonIndexOf,
 * keeping ui_btns and Children aligned, and Update passes a configuration to every button.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using Draverio.Common.Configs;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// 菜单栏：垂直
    /// </summary>
    public partial class MenuBarVertical : StackPanel
    {
        /// <summary>
        /// 依赖属性：数据
        /// </summary>
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree", typeof(MenuBarTree), typeof(MenuBarVertical),
                new PropertyMetadata(null, OnPropertyChanged_Tree));
        /// <summary>
        /// 组件列表
        /// </summary>
        private List<MenuBarSmallButton> ui_btns = new List<MenuBarSmallButton>();

        /// <summary>
        /// 初始化组件
        /// </summary>
        public MenuBarVertical()
        {
            InitializeComponent();
            // Buttons stack top to bottom.
            Orientation = Orientation.Vertical;
        }
        /// <summary>
        /// 数据
        /// </summary>
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        /// <summary>
        /// 属性改变时发生的事件
        /// </summary>
        /// <param name="d">当前对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarVertical)
            {
                ((MenuBarVertical)d).OnTreeChanged(e);
            }
        }
        /// <summary>
        /// 属性改变时发生的事件
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old tree is detached before the new one is attached; Reset then rebuilds from
            // the new tree, or leaves the panel empty when it is null.
            if (e.OldValue is MenuBarTree)
            {
                MenuBarTree _mbtree = (MenuBarTree)e.OldValue;
                _mbtree.View = null;
                _mbtree.Changed -= OnTreeNodeChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                MenuBarTree _mbtree = (MenuBarTree)e.NewValue;
                _mbtree.View = this;
                _mbtree.Changed += OnTreeNodeChanged;
            }
            Reset();
        }
        /// <summary>
        /// 用户更改数据时代理
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="e">参数</param>
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            // 插入动作
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                // This handler receives changes from anywhere below the bound node, because
                // MenuBarTree raises Changed on every ancestor; only One nodes directly under the
                // bound node get buttons.
                if (e.Tree.Parent != Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MenuBarTreeStatus.One)
                {
                    return;
                }

                // The insert event fires after the node is in its parent's list, so counting the
                // type One nodes before it gives its final button position.
                int index = ButtonIndexOf(e.Tree);
                MenuBarSmallButton _button = new MenuBarSmallButton()
                {
                    Tree = e.Tree
                };
                ui_btns.Insert(index, _button);
                Children.Insert(index, _button);
                return;
            }
            // 删除动作
            if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MenuBarTreeStatus.One)
                {
                    return;
                }

                // The remove event fires before the node leaves its parent's list, so counting the
                // type One nodes before it still gives its button position.
                int index = ButtonIndexOf(e.Tree);
                // Children and ui_btns hold the same buttons at the same indices, so both drop the
                // entry at that index.
                Children.RemoveAt(index);
                ui_btns.RemoveAt(index);
                return;
            }
            // 刷新动作
            if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // Only a reset of the bound node itself rebuilds the panel.
                if (e.Tree != Tree)
                {
                    return;
                }

                Reset();
                return;
            }
        }
        /// <summary>
        /// 重新加载
        /// </summary>
        private void Reset()
        {
            // Old buttons are dropped, and each One child of Tree gets a fresh button in child
            // order.
            ui_btns = new List<MenuBarSmallButton>();
            Children.Clear();

            if (Tree == null)
            {
                return;
            }

            foreach (MenuBarTree _mbr in Tree.Children)
            {
                if (_mbr.E == Enum_MenuBarTreeStatus.One)
                {
                    MenuBarSmallButton _mbb = new MenuBarSmallButton()
                    {
                        Tree = _mbr
                    };
                    ui_btns.Add(_mbb);
                    Children.Add(_mbb);
                }
            }
        }
        /// <summary>
        /// 按钮位置
        /// </summary>
        private int ButtonIndexOf(MenuBarTree tree)
        {
            // Counts the One siblings ahead of tree; e.g. siblings [One, Group, One, tree] give 2.
            // If tree is not among them, the result is the total number of One siblings.
            int index = 0;
            foreach (MenuBarTree _mbr in tree.Parent.Children)
            {
                if (_mbr == tree)
                {
                    break;
                }
                if (_mbr.E == Enum_MenuBarTreeStatus.One)
                {
                    index++;
                }
            }
            return index;
        }
        /// <summary>
        /// 更新资源
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            // Passes cfg to every button currently shown.
            foreach (MenuBarSmallButton _smb in ui_btns)
            {
                _smb.Update(cfg);
            }
        }
    }
}
