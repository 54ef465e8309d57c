using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Dock
{
    /// <summary>
    /// 标签栏：Tree 与其 Tab 子树共用一处区域，栏中每个按钮选出其中显示的一个
    /// </summary>
    /// <remarks>
    /// MDockPanel places it along the bottom of Tree.RectIn and shows it while two or more of the
    /// group are visible. Each member's TabBar points here, and its frame shows only while it is
    /// the SelectedItem.
    /// </remarks>
    public class MDockTabbar : StackPanel
    {
        private MDockTree tree;
        private List<MDockTree> members = new List<MDockTree>();
        private MDockTree selecteditem;
        private MDockTree shown;
        private MDockTree handover;
        private bool ispending;
        private MDockTabButton pressed;
        private Point pressstart;

        public MDockTabbar()
        {
            Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// 持有 Tab 子树的树
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
            set
            {
                if (tree == value) return;
                if (tree != null) tree.Post -= OnTreeReceived;
                tree = value;
                if (tree != null) tree.Post += OnTreeReceived;
                Rebuild();
            }
        }

        /// <summary>
        /// 组中表示状态为 true 的树的数量
        /// </summary>
        public int VisibleCount { get; private set; }

        /// <summary>
        /// 当前显示的树
        /// </summary>
        public MDockTree SelectedItem
        {
            get { return selecteditem; }
        }

        /// <summary>
        /// 选择显示的树
        /// </summary>
        public void Select(MDockTree item)
        {
            selecteditem = item;
            foreach (MDockTree member in members)
            {
                if (member.IsSelected != (member == item)) member.IsSelected = member == item;
            }
            foreach (MDockTabButton button in Children.OfType<MDockTabButton>())
            {
                button.IsChecked = button.Tree == item;
            }
            foreach (MDockTree member in members)
            {
                member.Ador?.UpdateBase();
            }
            (Parent as UIElement)?.InvalidateArrange();
        }

        /// <summary>
        /// Rebuilds after the tree operation that raised the event has finished, because Remove
        /// reports a child while it is still attached.
        /// </summary>
        private void OnTreeReceived(object sender, MDockEventArgs e)
        {
            if (tree == null || (e.Tree != tree && e.Tree.Parent != tree)) return;
            if (e.E == Enum_MDockEvent.PropChanging) return;
            // A group that leaves whole gets a new bar wherever MDockPanel adds it again.
            if (e.Tree == tree && (e.E == Enum_MDockEvent.Remove || e.E == Enum_MDockEvent.RemoveTab))
            {
                Tree = null;
                return;
            }
            // When only the holder leaves, the tree that takes its place (as RemoveOnly picks it)
            // holds the tabs, and this bar follows it.
            if (e.Tree == tree && e.E == Enum_MDockEvent.RemoveOnly)
                handover = tree.Children.FirstOrDefault(_child => _child.E == Enum_MDock.Tab) ?? tree.Children.FirstOrDefault();
            // A tree that joins the group comes to the front.
            if (e.E == Enum_MDockEvent.Insert && e.Tree.Parent == tree) shown = e.Tree;
            if (e.E == Enum_MDockEvent.PropChanged)
            {
                if (e.PropName != nameof(MDockTree.IsVisible) && e.PropName != nameof(MDockTree.Content)
                    && e.PropName != nameof(MDockTree.E) && e.PropName != nameof(MDockTree.IsAutoHide)) return;
                // A tree that is shown again comes to the front of its group.
                if (e.PropName == nameof(MDockTree.IsVisible) && e.Tree.IsVisible) shown = e.Tree;
            }
            if (ispending) return;
            ispending = true;
            Dispatcher.BeginInvoke(new Action(Rebuild));
        }

        /// <summary>
        /// 重建成员与按钮
        /// </summary>
        private void Rebuild()
        {
            ispending = false;
            if (handover != null)
            {
                MDockTree next = handover;
                handover = null;
                if (next.Parent != null && tree != null && tree.Children.All(_child => _child.E != Enum_MDock.Tab))
                {
                    Tree = next.Children.Any(_child => _child.E == Enum_MDock.Tab) ? next : null;
                    return;
                }
            }
            List<MDockTree> old = members;
            members = new List<MDockTree>();
            if (tree != null)
            {
                members.Add(tree);
                members.AddRange(tree.Children.Where(_child => _child.E == Enum_MDock.Tab && !_child.IsAutoHide));
            }
            foreach (MDockTabButton button in Children.OfType<MDockTabButton>())
            {
                button.PreviewMouseLeftButtonDown -= OnButtonMouseDown;
                button.MouseMove -= OnButtonMouseMove;
                button.Tree = null;
            }
            Children.Clear();
            // Trees that left the group no longer follow this bar's selection.
            foreach (MDockTree member in old.Where(_old => !members.Contains(_old)))
            {
                if (member.TabBar != this) continue;
                member.TabBar = null;
                member.Ador?.UpdateBase();
            }
            foreach (MDockTree member in members)
            {
                member.TabBar = this;
                MDockTabButton button = new MDockTabButton() { Tree = member };
                button.PreviewMouseLeftButtonDown += OnButtonMouseDown;
                button.MouseMove += OnButtonMouseMove;
                Children.Add(button);
            }
            VisibleCount = members.Count(_member => _member.IsVisible);
            Visibility = VisibleCount > 1 ? Visibility.Visible : Visibility.Collapsed;
            MDockTree select = members.FirstOrDefault(_member => _member == shown && _member.IsVisible)
                ?? members.FirstOrDefault(_member => _member == selecteditem && _member.IsVisible)
                ?? members.FirstOrDefault(_member => _member.IsSelected && _member.IsVisible)
                ?? members.FirstOrDefault(_member => _member.IsVisible);
            shown = null;
            Select(select);
            (Parent as UIElement)?.InvalidateMeasure();
        }

        /// <summary>
        /// 按下标签：选择并聚焦其内容，准备拖出
        /// </summary>
        private void OnButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            pressed = sender as MDockTabButton;
            if (pressed?.Tree == null) return;
            pressstart = this.GetMouseWorldPointFromApi();
            Select(pressed.Tree);
            if (pressed.Tree.Content is IInputElement element)
            {
                element.Focus();
                Keyboard.Focus(element);
            }
        }

        /// <summary>
        /// 拖动标签超过 DragPrepareLimit 时，把它浮动出去并继续拖动
        /// </summary>
        private void OnButtonMouseMove(object sender, MouseEventArgs e)
        {
            if (pressed == null || e.LeftButton != MouseButtonState.Pressed)
            {
                pressed = null;
                return;
            }
            Point p = this.GetMouseWorldPointFromApi();
            if ((p - pressstart).Length <= MDockPanel.DragPrepareLimit) return;
            MDockTree drag = pressed.Tree;
            pressed.ReleaseMouseCapture();
            pressed = null;
            // The new window keeps the grab offset, as a drag from a title does.
            Point start = drag.Ador is FrameworkElement fe ? fe.PointToScreen(new Point(0, 0)) + (p - pressstart) : p;
            MDockPanel.RootPanel?.FloatAndDragFromTabBar(drag, start);
        }
    }
}
