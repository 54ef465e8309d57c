/*
 * Shows one group control for each group-status child of the bound Tree in a horizontal panel,
 * with an add button after the groups. Assigning Tree sets this panel as the tree's View and
 * subscribes to its Changed event. Group inserts and removes directly under Tree patch ui_groups
 * and Children at matching positions, while a Reset event or a new Tree rebuilds both. Group
 * controls are taken from and returned to root.heap_mbgroups, so root must be set before groups
 * are created or freed. Two static gradient brushes paint the background in OnRender, ApplyConfig
 * replaces them from the color table, and arrow keys on Label go to navigation calls on Tree.
 */
using Draverio.Common;
using Draverio.Common.UI.Colors;
using Draverio.Dialogs.Configs.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public class DemoMenuBar : StackPanel
    {
        #region 属性
        /// <summary>
        /// Static, so every menu bar shares these brushes; ApplyConfig on any instance replaces
        /// them for all, and other instances show the change only when they next redraw.
        /// </summary>
        public static Brush BS_Back = null;
        public static Brush BS_Top = null;

        /// <summary>
        /// Sets the default brushes used until ApplyConfig finds a complete set of configured
        /// colors: a five-stop background and a three-stop top band.
        /// </summary>
        static DemoMenuBar()
        {
            //创建背景画刷
            LinearGradientBrush bs_back = new LinearGradientBrush(
                new GradientStopCollection()
                {
                    new GradientStop(){ Color = Color.FromArgb(255, 194, 209, 209), Offset = 0},
                    new GradientStop(){ Color = Color.FromArgb(255, 204, 219, 219), Offset = 0.3},
                    new GradientStop(){ Color = Color.FromArgb(255, 216, 228, 229), Offset = 0.5},
                    new GradientStop(){ Color = Color.FromArgb(255, 225, 233, 235), Offset = 0.75},
                    new GradientStop(){ Color = Color.FromArgb(255, 242, 242, 242), Offset = 1},
                });
            // In relative coordinates, (0,0) to (0,1) runs the gradient top to bottom over the
            // painted height, with no horizontal change.
            bs_back.StartPoint = new Point(0.0, 0.0);
            bs_back.EndPoint = new Point(0.0, 1.0);
            BS_Back = bs_back;

            //创建高亮色画刷
            LinearGradientBrush bs_top = new LinearGradientBrush(
                new GradientStopCollection()
                {
                    new GradientStop(){ Color = Color.FromArgb(255, 240, 249, 250), Offset = 0},
                    new GradientStop(){ Color = Color.FromArgb(255, 225, 240, 240), Offset = 0.5},
                    new GradientStop(){ Color = Color.FromArgb(255, 207, 223, 222), Offset = 1},
                });
            bs_top.StartPoint = new Point(0.0, 0.0);
            bs_top.EndPoint = new Point(0.0, 1.0);
            BS_Top = bs_top;
        }
        #endregion

        #region 依赖属性
        /// <summary>
        /// The node whose direct children become the group controls; each change of the value goes
        /// through OnTreeChanged.
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree",
            typeof(DemoMenuBarTree),
            typeof(DemoMenuBar),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_Tree)));
        public DemoMenuBarTree Tree
        {
            get { return (DemoMenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBar)
            {
                ((DemoMenuBar)d).OnTreeChanged(e);
            }
        }
        /// <summary>
        /// Detaches the old tree first, clearing its View and unsubscribing, so it can no longer
        /// insert or remove groups here; then it attaches the new one. Reset runs even when the new
        /// value is null, which empties the panel.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DemoMenuBarTree)
            {
                DemoMenuBarTree old = (DemoMenuBarTree)e.OldValue;
                old.View = null;
                old.Changed -= new MenuBarTreeChangedEventHandler(OnTreeNodeChanged);
            }
            if (e.NewValue is DemoMenuBarTree)
            {
                DemoMenuBarTree nv = (DemoMenuBarTree)e.NewValue;
                nv.View = this;
                nv.Changed += new MenuBarTreeChangedEventHandler(OnTreeNodeChanged);
            }
            Reset();
        }
        /// <summary>
        /// Only nodes whose Parent is the bound Tree and whose status is Group change this panel.
        /// Deeper nodes and non-group children are ignored here.
        /// </summary>
        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Insert)
            {
                if (e.Tree.Parent != Tree) return;
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.Group) return;
                // The index counts the group nodes before it in the tree after the insert, e.g. a
                // new group after two groups puts its group at Children[2], ahead of the one there.
                int index = e.Tree.Parent.Children.TakeWhile(c => c != e.Tree).Count(c => c.E == Enum_DemoMenuBarTreeStatus.Group);
                // The pooled control is bound one-way to this bar's IsRemoving, so every group
                // follows the bar's removing state.
                DemoMenuBarGroup group = root.heap_mbgroups.Alloc();
                group.Tree = e.Tree;
                BindingOperations.SetBinding(group, DemoMenuBarGroup.IsRemovingProperty, new Binding("IsRemoving")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                });
                // Groups always come before bn_add in Children, so the same index is correct for
                // both lists.
                ui_groups.Insert(index,group);
                this.Children.Insert(index, group);
            }
            else if (e.Action == Enum_DemoMenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != Tree) return;
                if (e.Tree.E != Enum_DemoMenuBarTreeStatus.Group) return;
                int index = e.Tree.Parent.Children.TakeWhile(c => c != e.Tree).Count(c => c.E == Enum_DemoMenuBarTreeStatus.Group);
                // ui_groups mirrors the group-status children of Tree in order, so the count of
                // group nodes before it is the index into ui_groups and Children; this holds only if
                // the changed node is still in Tree.Children when Remove is raised.
                DemoMenuBarGroup group = ui_groups[index];
                ui_groups.RemoveAt(index);
                this.Children.RemoveAt(index);
                // The control is freed only after it has left ui_groups and the visual tree.
                root.heap_mbgroups.Free(group);
            }
            else if (e.Action == Enum_DemoMenuBarTreeChangeAction.Reset)
            {
                // Only a Reset raised for the bound root itself rebuilds the panel.
                if (e.Tree != Tree) return;
                Reset();
            }
        }
        #endregion

        #region 依赖属性 文字框
        /// <summary>
        /// The top label control; the bar only listens to its PreviewKeyDown for arrow-key
        /// navigation.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label",
            typeof(DemoMenuBarTopLabel),
            typeof(DemoMenuBar),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_Label)));
        public DemoMenuBarTopLabel Label
        {
            get { return (DemoMenuBarTopLabel)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        private static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBar)
            {
                ((DemoMenuBar)d).OnLabelChanged(e);
            }
        }
        /// <summary>
        /// Moves the key handler from the old label to the new one, so only the current label
        /// drives navigation.
        /// </summary>
        protected virtual void OnLabelChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DemoMenuBarTopLabel)
            {
                DemoMenuBarTopLabel old = (DemoMenuBarTopLabel)e.OldValue;
                old.PreviewKeyDown -= new KeyEventHandler(OnLabelPreviewKeyDown);
            }
            if (e.NewValue is DemoMenuBarTopLabel)
            {
                DemoMenuBarTopLabel nv = (DemoMenuBarTopLabel)e.NewValue;
                nv.PreviewKeyDown += new KeyEventHandler(OnLabelPreviewKeyDown);
            }
        }
        #endregion

        #region 依赖属性 移除状态
        /// <summary>
        /// Defaults to false. Each group control binds its own IsRemoving to this value one-way.
        /// </summary>
        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register(
            "IsRemoving",
            typeof(bool),
            typeof(DemoMenuBar),
            new FrameworkPropertyMetadata(
                false));
        public bool IsRemoving
        {
            get { return (bool)GetValue(IsRemovingProperty); }
            set { SetValue(IsRemovingProperty, value); }
        }
        #endregion

        #region 变量
        /// <summary>
        /// Set from outside this class. It supplies the heap_mbgroups pool for every group
        /// allocation and free.
        /// </summary>
        internal DemoMenuBarSuit root = null;
        /// <summary>
        /// Holds the group controls in the same order as the group-status children of Tree, and
        /// matches the first entries of Children.
        /// </summary>
        private List<DemoMenuBarGroup> ui_groups = null;
        /// <summary>
        /// Created on the first Reset that has a Tree and reused afterwards.
        /// </summary>
        private DemoMenuAddButton bn_add = null;
        #endregion

        #region 构造函数
        public DemoMenuBar()
        {
            ui_groups = new List<DemoMenuBarGroup>();
            this.Orientation = Orientation.Horizontal;
            this.MinHeight = 80;
        }
        #endregion

        #region 方法
        /// <summary>
        /// Returns every current group to the pool after clearing its Tree, then rebuilds in tree
        /// order and skips non-group children. For example, children [Group A, other, Group B] give
        /// Children [A, B, add]. With a null Tree the method returns before adding bn_add, so the
        /// panel is left empty.
        /// </summary>
        private void Reset()
        {
            this.Children.Clear();
            foreach (DemoMenuBarGroup group in ui_groups)
            {
                group.Tree = null;
                root.heap_mbgroups.Free(group);
            }
            ui_groups = new List<DemoMenuBarGroup>();
            if (Tree == null) return;
            foreach (DemoMenuBarTree child in Tree.Children)
            {
                switch (child.E)
                {
                    case Enum_DemoMenuBarTreeStatus.Group:
                        {
                            DemoMenuBarGroup uig = root.heap_mbgroups.Alloc();
                            uig.Tree = child;
                            BindingOperations.SetBinding(uig, DemoMenuBarGroup.IsRemovingProperty, new Binding("IsRemoving")
                            {
                                Source = this,
                                Mode = BindingMode.OneWay
                            });
                            ui_groups.Add(uig);
                            this.Children.Add(uig);
                        }
                        break;
                }
            }
            // The Click handler is attached only when the button is created, so repeated Resets do
            // not stack handlers.
            if (bn_add == null)
            {
                bn_add = new DemoMenuAddButton();
                bn_add.HorizontalAlignment = HorizontalAlignment.Left;
                bn_add.VerticalAlignment = VerticalAlignment.Stretch;
                bn_add.Width = 60;
                bn_add.Click += new RoutedEventHandler(BN_Add_Click);
            }
            this.Children.Add(bn_add);
        }
        /// <summary>
        /// Reads eight colors for MenuBar_Modern, and each must be a SolidColorBrush. The
        /// background is replaced only if all five of its colors are present, and the top band only
        /// if all three of its colors are present; otherwise the previous brush stays. The stop
        /// offsets match the static defaults.
        /// </summary>
        public void ApplyConfig()
        {
            SolidColorBrush c_bs_back_1 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Normal]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_back_2 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_back_3 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_back_4 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_back_5 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_top_1 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_top_2 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            SolidColorBrush c_bs_top_3 = App.RS[Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient6]?.Brush as SolidColorBrush;
            if (c_bs_back_1 != null
                && c_bs_back_2 != null
                && c_bs_back_3 != null
                && c_bs_back_4 != null
                && c_bs_back_5 != null)
            {
                LinearGradientBrush bs_back = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop(){ Color = c_bs_back_1.Color, Offset = 0},
                        new GradientStop(){ Color = c_bs_back_2.Color, Offset = 0.3},
                        new GradientStop(){ Color = c_bs_back_3.Color, Offset = 0.5},
                        new GradientStop(){ Color = c_bs_back_4.Color, Offset = 0.75},
                        new GradientStop(){ Color = c_bs_back_5.Color, Offset = 1},
                    });
                bs_back.StartPoint = new Point(0.0, 0.0);
                bs_back.EndPoint = new Point(0.0, 1.0);
                BS_Back = bs_back;
            }
            if (c_bs_top_1 != null
                && c_bs_top_2 != null
                && c_bs_top_3 != null)
            {
                LinearGradientBrush bs_top = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop(){ Color = c_bs_top_1.Color, Offset = 0},
                        new GradientStop(){ Color = c_bs_top_2.Color, Offset = 0.5},
                        new GradientStop(){ Color = c_bs_top_3.Color, Offset = 1},
                    });
                bs_top.StartPoint = new Point(0.0, 0.0);
                bs_top.EndPoint = new Point(0.0, 1.0);
                BS_Top = bs_top;
            }
            // Redraws with the new static brushes, then passes the configuration on to each group.
            this.InvalidateVisual();
            foreach(DemoMenuBarGroup dmbg in ui_groups)
            {
                dmbg.ApplyConfig();
            }
        }
        #endregion

        #region 用户事件
        /// <summary>
        /// Clips to the full size with 3-pixel rounded corners, fills it with BS_Back, then
        /// overlays a 20-pixel BS_Top band at the top. For a 300x80 bar, that is a 300x80 fill and
        /// a 300x20 band, both inside the rounded clip.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            //获取控件大小
            double w = this.ActualWidth;
            double h = this.ActualHeight;

            //定义大小
            Rect rect = new Rect(0,0,w,h);
            RectangleGeometry rect_geo = new RectangleGeometry(rect,3,3);
            ctx.PushClip(rect_geo);

            //绘制base
            ctx.DrawRectangle(BS_Back, null, rect);
            ctx.DrawRectangle(BS_Top, null, new Rect(0, 0, w, 20));
            ctx.Pop();
        }
        /// <summary>
        /// The drawing depends on ActualWidth and ActualHeight, so a size change requests a redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }
        /// <summary>
        /// Arrow keys are marked handled before the label or its ancestors process them, even when
        /// Tree is null. Left and Right move the top label, Up and Down move keyboard focus with
        /// argument 0, and all other keys pass through.
        /// </summary>
        private void OnLabelPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    e.Handled = true;
                    Tree?.TopLabelMoveLeft();
                    break;
                case Key.Right:
                    e.Handled = true;
                    Tree?.TopLabelMoveRight();
                    break;
                case Key.Up:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveUp(0);
                    break;
                case Key.Down:
                    e.Handled = true;
                    Tree?.KeyboardFocusMoveDown(0);
                    break;
            }
        }
        /// <summary>
        /// Starts adding under the current Tree through the enclosing ConfigMenuBarView. It does
        /// nothing when the bar is not hosted inside one.
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            ConfigMenuBarView cmbv = this.FindAncestor<ConfigMenuBarView>();
            if (cmbv != null)
            {
                cmbv.BeginAdd(Tree);
            }
        }
        #endregion
    }
}
