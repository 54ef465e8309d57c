/*
 * Shows an MToolBarTree as a horizontal row of MToolBarGroup controls, one for each Group child of
 * the bound tree, and can pop up a context menu built from any node's children. Assigning Tree
 * detaches the old tree, attaches the new one by setting its View and subscribing to its Changed
 * event, then rebuilds the row. After that, Changed events insert or remove single groups. Groups
 * come from heap_tbgroups, whose handlers give each allocated group a back-reference and detach
 * each freed one, and ui_groups stays index-aligned with the panel's children. Theme changes reach
 * the groups through ApplyConfig only while the toolbar is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Configs;
using Draverio.Common.UI.Themes;

namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    public class MToolBar  : UserControl
    {
        /// <summary>
        /// 背景
        /// </summary>
        public static readonly Brush Brush_Background;

        /// <summary>
        /// 依赖属性
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(MToolBarTree), typeof(MToolBar),
            new PropertyMetadata(null, OnPropertyChanged_Tree));

        /// <summary>
        /// 节点容器
        /// </summary>
        private List<MToolBarGroup> ui_groups;
        /// <summary>
        /// 次级菜单
        /// </summary>
        private ContextMenu submenu;
		/// <summary>
		/// Horizontal panel set as the control's Content; its Children hold the same groups at the
		/// same indices as ui_groups, so every insert or remove must touch both lists at one index.
		/// </summary>
		private StackPanel stackpanel;

        /// <summary>
        /// Source of group controls: Alloc hands one out and Free gives it back, firing the
        /// AfterAlloc and BeforeFree handlers wired in the constructor.
        /// </summary>
        internal ObjectHeap<MToolBarGroup> heap_tbgroups;
        /// <summary>
        /// Button source exposed internally; the constructor attaches only a BeforeFree handler,
        /// which detaches a freed button from its visual parent and clears its Tree.
        /// </summary>
        internal ObjectHeap<MToolBarButton> heap_tbbuttons;


        /// <summary>
        /// 工具栏的构造函数
        /// </summary>
        public MToolBar()
        {
            ui_groups = new List<MToolBarGroup>();
            submenu = new ContextMenu();
            stackpanel = new StackPanel();
            heap_tbgroups = new ObjectHeap<MToolBarGroup>();
            heap_tbbuttons = new ObjectHeap<MToolBarButton>();

            // Each allocated group gets this toolbar as its root before the caller sets its Tree.
            heap_tbgroups.AfterAlloc += (object sender, ObjectHeapEventArgs<MToolBarGroup> e) =>
            {
                e.Object.root = this;
            };
            // A freed group is taken off whatever panel holds it and loses its Tree, so it no
            // longer shows or refers to old data.
            heap_tbgroups.BeforeFree += (object sender, ObjectHeapEventArgs<MToolBarGroup> e) =>
            {
                WPFExtends.ClearParent(e.Object);
                e.Object.Tree = null;
            };
            heap_tbbuttons.BeforeFree += (object sender, ObjectHeapEventArgs<MToolBarButton> e) =>
            {
                WPFExtends.ClearParent(e.Object);
                e.Object.Tree = null;
            };

            // Groups are laid out left to right.
            stackpanel.Orientation = Orientation.Horizontal;
            Content = stackpanel;
        }

        /// <summary>
        /// 数据
        /// </summary>
        public MToolBarTree Tree
        {
            get { return (MToolBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        /// <summary>
        /// 属性改变时发生的事件
        /// </summary>
        /// <param name="d">当前对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MToolBar)
            {
                ((MToolBar)d).OnTreeChanged(e);
            }
        }
        /// <summary>
        /// 属性改变时发生的事件
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old tree's View is cleared and this handler is removed before the new tree is
            // attached, so change events from a tree that is no longer bound cannot reach this
            // toolbar's group list.
            if (e.OldValue is MToolBarTree)
            {
                MToolBarTree _tbtree = (MToolBarTree)e.OldValue;
                _tbtree.View = null;
                _tbtree.Changed -= OnTreeNodeChanged;
            }
            if (e.NewValue is MToolBarTree)
            {
                MToolBarTree _tbtree = (MToolBarTree)e.NewValue;
                _tbtree.View = this;
                _tbtree.Changed += OnTreeNodeChanged;
            }
            // The rebuild runs after both attachments; with a null new value it just empties the
            // row.
            Reset();
        }
        /// <summary>
        /// 用户更改数据时代理
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="e">参数</param>
        private void OnTreeNodeChanged(object sender, MToolBarTreeChangedEventArgs e)
        {
            // 为防止重复设置为末尾，饱和方式设置一次
            MToolBarGroup _tbgroup = ui_groups.LastOrDefault();
            if (_tbgroup != null)
            {
                _tbgroup.IsLast = false;
            }

            // 插入动作
            if (e.E == Enum_MTreeBarTreeChangedEvent.Insert)
            {
                // Only direct children of the bound tree that are of kind Group have a group in
                // this row; other nodes are ignored.
                if (e.Tree.Parent != Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MToolBarTree.Group)
                {
                    return;
                }

                // TakeWhile stops at the new node, so the position is the number of Group siblings
                // ahead of it; e.g. children [Group A, Button, new Group, Group C] give index 1,
                // which places it between A and C.
                int index = e.Tree.Parent.Children.TakeWhile(_t => _t != e.Tree).Count(_t => _t.E == Enum_MToolBarTree.Group);
                MToolBarGroup _child = heap_tbgroups.Alloc();
                _child.Tree = e.Tree;
                ui_groups.Insert(index, _child);
                stackpanel.Children.Insert(index, _child);
            }
            // 删除动作
            else if (e.E == Enum_MTreeBarTreeChangedEvent.Remove)
            {
                if (e.Tree.Parent != Tree)
                {
                    return;
                }
                if (e.Tree.E != Enum_MToolBarTree.Group)
                {
                    return;
                }

                // Removal finds the group by its Tree rather than by recounting siblings; an
                // unknown node gives -1 and nothing is removed.
                int index = ui_groups.FindIndex(_g => _g.Tree == e.Tree);
                if (index >= 0)
                {
                    MToolBarGroup _oldgroup = ui_groups[index];
                    ui_groups.RemoveAt(index);
                    stackpanel.Children.RemoveAt(index);
                    heap_tbgroups.Free(_oldgroup);
                }
            }
            // 刷新动作
            else if (e.E == Enum_MTreeBarTreeChangedEvent.Reset)
            {
                // Only a reset of the bound tree itself rebuilds the row.
                if (e.Tree != Tree)
                {
                    return;
                }

                Reset();
            }

            // 重新在最后的行官上设置IsLast
            if ((_tbgroup = ui_groups.LastOrDefault()) != null)
            {
                _tbgroup.IsLast = true;
            }
        }
        /// <summary>
        /// 重新加载
        /// </summary>
        private void Reset()
        {
            // The panel is emptied first. Then every old group has its Tree cleared and is freed,
            // before a fresh list is built from the Group children of Tree in order.
            stackpanel.Children.Clear();

            foreach (MToolBarGroup _child in ui_groups)
            {
                _child.Tree = null;
                heap_tbgroups.Free(_child);
            }
            ui_groups = new List<MToolBarGroup>();
            // A null Tree leaves the row empty.
            if (Tree == null)
            {
                return;
            }

            foreach (MToolBarTree _mbt in Tree.Children)
            {
                if (_mbt.E == Enum_MToolBarTree.Group)
                {
                    MToolBarGroup _child = heap_tbgroups.Alloc();
                    _child.Tree = _mbt;
                    ui_groups.Add(_child);
                    stackpanel.Children.Add(_child);
                }
            }
        }

        /// <summary>
        /// 打开子菜单
        /// </summary>
        /// <param name="t">菜单节点</param>
        public void OpenSubmenu(MToolBarTree t)
        {
            // Items are rebuilt on every open, so the menu mirrors the node's current children; it
            // is then placed against this toolbar.
            UpdateSubmenu(t);
            submenu.PlacementTarget = this;
            submenu.IsOpen = true;
        }
        /// <summary>
        /// 更新子菜单
        /// </summary>
        /// <param name="t">菜单节点</param>
        protected void UpdateSubmenu(MToolBarTree t)
        {
            // Each child of t becomes a top-level item that carries only its Command; deeper
            // levels are filled by the two-argument overload.
            submenu.Items.Clear();
            foreach (MToolBarTree _tree in t.Children)
            {
                MenuItem _mi = new MenuItem();
                _mi.Command = _tree.Command;
                UpdateSubmenu(_tree, _mi);
                submenu.Items.Add(_mi);
            }
        }
        /// <summary>
        /// 更新子菜单
        /// </summary>
        /// <param name="t">菜单节点</param>
        /// <param name="mi">菜单组件</param>
        protected void UpdateSubmenu(MToolBarTree t, MenuItem mi)
        {
            // Recursive step: mi's items are replaced by one item per child of t, nested as deep
            // as the tree goes. A leaf node produces an item with no sub-items.
            mi.Items.Clear();
            foreach (MToolBarTree _tree in t.Children)
            {
                MenuItem _mi = new MenuItem();
                _mi.Command = _tree.Command;
                UpdateSubmenu(_tree, _mi);
                mi.Items.Add(_mi);
            }
        }
        /// <summary>
        /// 更新配置
        /// </summary>
        public void ApplyConfig()
        {
            // Forwards the config refresh to each group currently in the row.
            foreach (MToolBarGroup _tbgroup in ui_groups)
            {
                _tbgroup.ApplyConfig();
            }
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // While visible, the toolbar listens to theme changes. The config is applied on
            // becoming visible to pick up any change missed while hidden, and the handler is
            // removed on any other visibility change, so a hidden toolbar does not react.
            if (e.Property == IsVisibleProperty)
            {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    MUITheme.Changed += OnThemeChanged;
                    ApplyConfig();
                }
                else
                {
                    MUITheme.Changed -= OnThemeChanged;
                }
            }
        }
        /// <summary>
        /// 主题改变时更新配置
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="e">参数</param>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            ApplyConfig();
        }

        /// <summary>
        /// Builds the background once for the type: a top-to-bottom gradient of five stops whose
        /// colours lighten toward the bottom.
        /// </summary>
        static MToolBar()
        {
            LinearGradientBrush _back = new LinearGradientBrush(new GradientStopCollection()
            {
                new GradientStop
                {
                    Color = Color.FromArgb(255, 202, 194, 209),
                    Offset = 0.0
                },
                new GradientStop
                {
                    Color = Color.FromArgb(255, 212, 204, 219),
                    Offset = 0.3
                },
                new GradientStop
                {
                    Color = Color.FromArgb(255, 224, 216, 229),
                    Offset = 0.5
                },
                new GradientStop
                {
                    Color = Color.FromArgb(255, 232, 225, 235),
                    Offset = 0.75
                },
                new GradientStop
                {
                    Color = Color.FromArgb(255, 242, 242, 242),
                    Offset = 1.0
                },
            });
            _back.StartPoint = new Point(0, 0);
            _back.EndPoint = new Point(0, 1);
            Brush_Background = _back;
        }
    }
}
