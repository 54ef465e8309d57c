/*
 * Lays out the buttons of one toolbar group: each direct child of the group's MToolBarTree whose
 * kind is One gets an MToolBarButton, in tree order, followed by a separator border. Buttons are
 * borrowed from and returned to the owning toolbar's heap_tbbuttons pool through root, so root has
 * to be set before Tree is. Setting Tree or receiving a Reset event rebuilds the whole row, while
 * Add and Remove events patch a single button in place. IsLast hides the separator, Orientation
 * reshapes it, and ApplyConfig refreshes every button's icon.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Common.UI.ToolBars {
    public class MToolBarGroup : StackPanel {
        /// <summary>
        /// The separator brush is built once and shared by every group; its gradient runs left to
        /// right from an opaque dark color to white.
        /// </summary>
        static MToolBarGroup() {
            Brush_Seperator = new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop() {
                    Color = Color.FromArgb(255, 84, 91, 100),
                    Offset=0,
                },
                new GradientStop() {
                    Color = Color.FromArgb(255, 255, 255, 255),
                    Offset=1,
                }
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(1, 0) };
        }
        public static readonly Brush Brush_Seperator;
        /// <summary>
        /// The panel starts horizontal and holds only the separator. bd_last is the same Border
        /// instance reused by every Reset.
        /// </summary>
        public MToolBarGroup() {
            this.ui_btns = new List<MToolBarButton>();
            this.bd_last = new Border() {
                BorderBrush = Brush_Seperator,
                BorderThickness = new Thickness(1, 0, 1, 0),
                SnapsToDevicePixels = true,
                Width = double.NaN, Height = 15,
                VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Left,
            };
            this.Orientation = Orientation.Horizontal;
            this.Children.Add(bd_last);
        }
        /// <summary>
        /// Owning toolbar, whose heap_tbbuttons pool supplies and takes back buttons. It must be
        /// assigned before Tree is set or any Add event arrives.
        /// </summary>
        internal MToolBar root;
        /// <summary>
        /// Buttons currently shown, at the same indexes as the panel's first Children, with bd_last
        /// after them when it is present.
        /// </summary>
        private List<MToolBarButton> ui_btns;
        private Border bd_last;
        /// <summary>
        /// 获取/设置关联的树。
        /// </summary>
        public MToolBarTree Tree {
            get { return (MToolBarTree)this.GetValue(TreeProperty); }
            set { this.SetValue(TreeProperty, value); }
        }
        /// <summary>
        /// 获取/设置关联的树。
        /// </summary>
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree", typeof(MToolBarTree), typeof(MToolBarGroup),
            new PropertyMetadata(null, OnPropertyChanged_Tree));
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarGroup) { ((MToolBarGroup)d).OnTreeChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_Tree"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e) {
            // The old node loses its View link and handler before Reset, so its events no longer
            // reach this group.
            if (e.OldValue is MToolBarTree) {
                var old = (MToolBarTree)e.OldValue;
                old.View = null;
                old.Changed -= OnTreeNodeChanged;
            }
            if (e.NewValue is MToolBarTree) {
                var tb = (MToolBarTree)e.NewValue;
                tb.View = this;
                tb.Changed += OnTreeNodeChanged;
            }
            Reset();
        }
        /// <summary>
        /// Add, Remove and Reset events are handled here; any other kind is ignored.
        /// </summary>
        private void OnTreeNodeChanged(object sender, MToolBarTreeChangedEventArgs e) {
            // Only direct children of this tree whose kind is One become buttons. The button is
            // inserted at the child's position among the One children, in both ui_btns and the panel.
            if (e.E == Enum_MTreeBarTreeChangedEvent.Add) {
                if (e.Tree.Parent != this.Tree) { return; }
                if (e.Tree.E != Enum_MToolBarTree.One) { return; }
                // Example: with children [One A, other B, One C], adding C gives i = 1, so C's
                // button lands after A's and bd_last stays last.
                var i = 0;
                foreach (var c in e.Tree.Parent.Children) {
                    if (c == e.Tree) { break; }
                    if (c.E == Enum_MToolBarTree.One) { i++; }
                }
                // The button comes from the pool. Assigning Tree wires it to the child node and
                // copies the node's name, command and children.
                var btn = root.heap_tbbuttons.Alloc();
                btn.Tree = e.Tree;
                ui_btns.Insert(i, btn);
                this.Children.Insert(i, btn);
            } else if (e.E == Enum_MTreeBarTreeChangedEvent.Remove) {
                if (e.Tree.Parent != this.Tree) { return; }
                if (e.Tree.E != Enum_MToolBarTree.One) { return; }
                var i = ui_btns.FindIndex(b => b.Tree == e.Tree);
                // Relies on ui_btns and the panel sharing indexes. The
                // button goes back to the pool only after it leaves the panel.
                var btn = ui_btns[i];
                ui_btns.RemoveAt(i);
                this.Children.RemoveAt(i);
                root.heap_tbbuttons.Free(btn);
            } else if (e.E == Enum_MTreeBarTreeChangedEvent.Reset) {
                // A Reset event for any other node is ignored; for this group's node, the whole
                // row is rebuilt.
                if (e.Tree != this.Tree) { return; }
                Reset();
            }
        }
        /// <summary>
        /// 获取/设置是否为最后。
        /// </summary>
        public bool IsLast {
            get { return (bool)this.GetValue(IsLastProperty); }
            set { this.SetValue(IsLastProperty, value); }
        }
        /// <summary>
        /// 获取/设置是否为最后。
        /// </summary>
        public static readonly DependencyProperty IsLastProperty =
            DependencyProperty.Register("IsLast", typeof(bool), typeof(MToolBarGroup),
            new PropertyMetadata(false, OnPropertyChanged_IsLast));
        private static void OnPropertyChanged_IsLast(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MToolBarGroup) { ((MToolBarGroup)d).OnIsLastChanged(e); }
        }
        /// <summary>
        /// 触发 <see cref="OnPropertyChanged_IsLast"/> 事件。
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnIsLastChanged(DependencyPropertyChangedEventArgs e) {
            // Hidden makes the separator invisible but keeps its layout space.
            this.bd_last.Visibility = this.IsLast ? Visibility.Hidden : Visibility.Visible;
        }
        private void Reset() {
            // Each old button is detached from its node before it goes back to the pool, so its
            // handlers stop firing. With a null tree, the method returns before re-adding bd_last
            // and leaves the panel empty.
            this.Children.Clear();
            foreach (var i in this.ui_btns) {
                i.Tree = null;
                root.heap_tbbuttons.Free(i);
            }
            this.ui_btns = new List<MToolBarButton>();
            if (this.Tree == null) { return; }
            // Only One children get buttons, added in tree order, and bd_last is appended after
            // them.
            foreach (var i in this.Tree.Children) {
                if (i.E != Enum_MToolBarTree.One) { continue; }
                var btn = root.heap_tbbuttons.Alloc();
                btn.Tree = i;
                ui_btns.Add(btn);
                this.Children.Add(btn);
            }
            this.Children.Add(bd_last);
        }
        /// <summary>
        /// 使用配置的修改立即生效。
        /// </summary>
        public void ApplyConfig() {
            // Each button reloads its icon from its command.
            foreach (var i in this.ui_btns) {
                i.ReloadIcon();
            }
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // A horizontal row uses a 15-pixel-tall vertical line drawn by left and right borders.
            // A vertical stack uses a 15-pixel-wide horizontal line drawn by top and bottom
            // borders. In both cases the size along the other axis is automatic.
            if (e.Property == OrientationProperty) {
                if (this.Orientation == Orientation.Horizontal) {
                    this.bd_last.BorderThickness = new Thickness(1, 0, 1, 0);
                    this.bd_last.Width = double.NaN;
                    this.bd_last.Height = 15;
                    this.bd_last.VerticalAlignment = VerticalAlignment.Center;
                    this.bd_last.HorizontalAlignment = HorizontalAlignment.Left;
                } else {
                    this.bd_last.BorderThickness = new Thickness(0, 1, 0, 1);
                    this.bd_last.Width = 15;
                    this.bd_last.Height = double.NaN;
                    this.bd_last.VerticalAlignment = VerticalAlignment.Top;
                    this.bd_last.HorizontalAlignment = HorizontalAlignment.Center;
                }
            }
        }
    }
}
