/*
 * Keeps one edge bar of hide buttons in step with a dock tree. The bar listens to the Post event
 * of Tree, and on events that can change which children are auto-hidden on its edge it queues one
 * Rebuild on the dispatcher. Rebuild detaches the old buttons, then adds a button for each visible
 * auto-hidden child whose edge matches E and links that child back through HideBar. Setting E or
 * Tree rebuilds at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dock
{
    /// <summary>
    /// 自动隐藏栏：MDockPanel 一边的条，列出隐藏在这一边的树
    /// </summary>
    public class MDockHidebar : StackPanel
    {
        private MDockTree tree;
        private Enum_MDock e;
        /// <summary>
        /// True while a Rebuild is queued on the dispatcher and has not yet run.
        /// </summary>
        private bool ispending;

        /// <summary>
        /// 所在的边
        /// </summary>
        public Enum_MDock E
        {
            get { return e; }
            set
            {
                e = value;
                // Left and right bars stack their buttons top to bottom, and top and bottom bars
                // stack them side by side.
                Orientation = e == Enum_MDock.Left || e == Enum_MDock.Right ? Orientation.Vertical : Orientation.Horizontal;
                Rebuild();
            }
        }

        /// <summary>
        /// 隐藏树所挂的树（面板的树）
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
            set
            {
                // Assigning the same tree again returns early, so the Post handler is never
                // subscribed twice.
                if (tree == value) return;
                if (tree != null) tree.Post -= OnTreeReceived;
                tree = value;
                if (tree != null) tree.Post += OnTreeReceived;
                Rebuild();
            }
        }

        /// <summary>
        /// 这一边隐藏且表示状态为 true 的树的数量；为 0 时面板不留出这一条
        /// </summary>
        public int VisibleCount { get; private set; }

        private void OnTreeReceived(object sender, MDockEventArgs _e)
        {
            // Only events about the tree itself or one of its direct children matter; deeper
            // descendants are ignored.
            if (tree == null || (_e.Tree != tree && _e.Tree.Parent != tree)) return;
            if (_e.E == Enum_MDockEvent.PropChanging) return;
            // Of property changes, only IsVisible, E and IsAutoHide (whether a child gets a
            // button) and Content (what the button shows) lead to a rebuild.
            if (_e.E == Enum_MDockEvent.PropChanged && _e.PropName != nameof(MDockTree.IsVisible)
                && _e.PropName != nameof(MDockTree.Content) && _e.PropName != nameof(MDockTree.E)
                && _e.PropName != nameof(MDockTree.IsAutoHide)) return;
            // Remove reports a child while it is still attached, so the bar is rebuilt afterwards.
            if (ispending) return;
            // The flag collapses a burst of events into one queued Rebuild; Rebuild clears it
            // first, so events that arrive afterwards queue a new one.
            ispending = true;
            Dispatcher.BeginInvoke(new Action(Rebuild));
        }

        /// <summary>
        /// 重建按钮
        /// </summary>
        private void Rebuild()
        {
            ispending = false;
            foreach (MDockHideButton button in Children.OfType<MDockHideButton>())
            {
                // A child's HideBar is cleared only while it still points at this bar, and setting
                // button.Tree to null also drops the tree's HideButton link.
                if (button.Tree != null && button.Tree.HideBar == this) button.Tree.HideBar = null;
                button.Tree = null;
            }
            Children.Clear();
            VisibleCount = 0;
            if (tree != null)
            {
                // With E Left and children A (auto-hide, Left, visible), B (auto-hide, Right) and
                // C (Left, not auto-hide), only A gets a button and VisibleCount ends at 1.
                foreach (MDockTree child in tree.Children.Where(_child => _child.IsAutoHide && _child.E == e && _child.IsVisible))
                {
                    child.HideBar = this;
                    Children.Add(new MDockHideButton() { Tree = child });
                    VisibleCount++;
                }
            }
            // A bar with no buttons collapses, and the parent is asked to measure again because
            // the bar's size may have changed.
            Visibility = VisibleCount > 0 ? Visibility.Visible : Visibility.Collapsed;
            (Parent as UIElement)?.InvalidateMeasure();
        }
    }
}
