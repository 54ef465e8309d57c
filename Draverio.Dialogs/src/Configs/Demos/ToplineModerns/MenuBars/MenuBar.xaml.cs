/*
 * Shows a horizontal bar with one MenuBarGroup for each Group-status child of a bound MenuBarTree,
 * and paints its own two-layer gradient background under them. Setting Tree makes the bar the
 * tree's View, subscribes to its Changed event, and rebuilds the groups; later Insert, Remove and
 * Reset events keep ui_groups and Children at matching indices. The brushes BS_Back and BS_Top are
 * static. They start from built-in colours, and Update replaces them from the config for every
 * instance at once, but it redraws only the bar it was called on. Setting Label hooks the label's
 * PreviewKeyDown, so arrow keys on it drive the tree's focus movement.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Configs;
using Draverio.Common.UI.Colors;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    public class MenuBar: StackPanel
    {

        /// <summary>
        /// Shared by every MenuBar. OnRender fills the whole bar with BS_Back and then the top 20
        /// units with BS_Top.
        /// </summary>
        public static Brush BS_Back;
        public static Brush BS_Top;


        /// <summary>
        /// Entry k is the same element as Children[k]. The Insert and Remove cases use one index
        /// for both lists, so the two must stay in step.
        /// </summary>
        private List<MenuBarGroup> ui_groups = new List<MenuBarGroup>();


        static MenuBar()
        {

            // These default offsets (0, 0.3, 0.5, 0.75, 1) are the ones Update uses, so config
            // colours replace the defaults stop for stop.
            LinearGradientBrush _BS_Back = new LinearGradientBrush(new GradientStopCollection()
            {

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 194, 209, 209),
                    Offset = 0,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 204, 219, 219),
                    Offset = 0.3,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 216, 228, 229),
                    Offset = 0.5,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 225, 233, 235),
                    Offset = 0.75,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 242, 242, 242),
                    Offset = 1

                }

            });
            // The points are relative to the bounding box, so the gradient runs from top to bottom
            // at any size.
            _BS_Back.StartPoint = new System.Windows.Point(0, 0);
            _BS_Back.EndPoint = new System.Windows.Point(0, 1);
            BS_Back = _BS_Back;

            LinearGradientBrush _BS_Top = new LinearGradientBrush(new GradientStopCollection()
            {

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 240, 249, 250),
                    Offset = 0,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 225, 240, 240),
                    Offset = 0.5,

                },

                new GradientStop()
                {

                    Color = Color.FromArgb(255, 207, 223, 222),
                    Offset = 1

                }

            });
            _BS_Top.StartPoint = new System.Windows.Point(0, 0);
            _BS_Top.EndPoint = new System.Windows.Point(0, 1);
            BS_Top = _BS_Top;

        }


        public MenuBar()
        {

            Orientation = Orientation.Horizontal;
            // This keeps the bar taller than the fixed 20-unit top strip drawn in OnRender.
            MinHeight = 80;

        }


        #region 生成树


        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(MenuBarTree), typeof(MenuBar), new PropertyMetadata(null, OnPropertyChanged_Tree)
        );
        public MenuBarTree Tree
        {

            get => (MenuBarTree)GetValue(TreeProperty);
            set => SetValue(TreeProperty, value);

        }
        static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (d is MenuBar m) m.OnTreeChanged(e);

        }
        /// <summary>
        /// The old tree is detached first so its events no longer reach this bar. Reset runs in
        /// every case, so setting Tree to null leaves the bar empty.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {

            if (e.OldValue is MenuBarTree tOld)
            {

                tOld.View = null;
                tOld.Changed -= OnTreeNodeChanged;

            }
            if (e.NewValue is MenuBarTree tNew)
            {

                tNew.View = this;
                tNew.Changed += OnTreeNodeChanged;

            }

            Reset();

        }
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {

            // Only Insert and Remove of direct children of the bound tree, and Reset of the bound
            // tree itself, change the groups. Other events are ignored here.
            switch (e.Action)
            {

                case Enum_MenuBarTreeChangeAction.Insert:

                    if (e.Tree.Parent != Tree) break;
                    if (e.Tree.E != Enum_MenuBarTreeStatus.Group) break;
                    // The new group's index is the number of Group siblings before the node. For
                    // children [Group A, non-group X, Group B, new Group C], A and B are counted,
                    // so i = 2 and C is placed third. If the node is missing from Children, every
                    // group is counted and the new group is appended.
                    int i = 0;
                    foreach (var c in e.Tree.Parent.Children)
                    {
                        if (c == e.Tree) break;
                        if (c.E == Enum_MenuBarTreeStatus.Group) i++;
                    }
                    MenuBarGroup g = new MenuBarGroup() { Tree = e.Tree };
                    ui_groups.Insert(i, g);
                    Children.Insert(i, g);
                    break;

                case Enum_MenuBarTreeChangeAction.Remove:

                    if (e.Tree.Parent != Tree) break;
                    if (e.Tree.E != Enum_MenuBarTreeStatus.Group) break;
                    // The index is found by matching each group's own node, so it does not depend
                    // on the parent list at event time.
                    int i1 = ui_groups.FindIndex(x => x.Tree == e.Tree);
                    // A node with no built group is not an error; nothing is removed.
                    if (i1 < 0) break;
                    ui_groups.RemoveAt(i1);
                    Children.RemoveAt(i1);
                    break;

                case Enum_MenuBarTreeChangeAction.Reset:

                    // A Reset raised by a node other than the bound root is ignored.
                    if (e.Tree != Tree) break;
                    Reset();
                    break;

            }

        }


        #endregion
        #region 用户标识标签


        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(MenuBarTopLabel), typeof(MenuBar), new PropertyMetadata(null, OnPropertyChanged_Label)
        );
        public MenuBarTopLabel Label
        {

            get => (MenuBarTopLabel)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);

        }
        static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (d is MenuBar m) m.OnLabelChanged(e);

        }
        protected virtual void OnLabelChanged(DependencyPropertyChangedEventArgs e)
        {

            // Unhooking the previous label stops it from forwarding arrow keys after it has been
            // replaced.
            if (e.OldValue is MenuBarTopLabel mOld) mOld.PreviewKeyDown -= OnLabelPreviewKeyDown;
            if (e.NewValue is MenuBarTopLabel mNew) mNew.PreviewKeyDown += OnLabelPreviewKeyDown;

        }


        #endregion


        #region 生成树


        /// <summary>
        /// Rebuilds from scratch in tree order, making one group per Group-status child and
        /// skipping other children. It is used when Tree is set and on Reset events.
        /// </summary>
        private void Reset()
        {

            ui_groups = new List<MenuBarGroup>();
            Children.Clear();
            if (Tree == null) return;
            foreach (var i in Tree.Children)
            {

                if (i.E == Enum_MenuBarTreeStatus.Group)
                {

                    MenuBarGroup g = new MenuBarGroup() { Tree = i };
                    ui_groups.Add(g);
                    Children.Add(g);

                }

            }

        }


        #endregion


        #region 颜色显示


        /// <summary>
        /// Reads eight MenuBar_Modern colours: Gradient0 to Gradient4 for the background and
        /// Gradient5 to Gradient7 for the top strip. A colour counts only if it resolves to a
        /// SolidColorBrush. Each gradient is rebuilt only when all of its colours are present;
        /// otherwise it keeps its current brush. The two gradients are decided independently.
        /// </summary>
        public void Update(IAppConfig cfg)
        {


            #region 获取当地颜色


            SolidColorBrush bs_back_1 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient0)?.Brush as SolidColorBrush;
            SolidColorBrush bs_back_2 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient1)?.Brush as SolidColorBrush;
            SolidColorBrush bs_back_3 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient2)?.Brush as SolidColorBrush;
            SolidColorBrush bs_back_4 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient3)?.Brush as SolidColorBrush;
            SolidColorBrush bs_back_5 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient4)?.Brush as SolidColorBrush;
            SolidColorBrush bs_top_1 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient5)?.Brush as SolidColorBrush;
            SolidColorBrush bs_top_2 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient6)?.Brush as SolidColorBrush;
            SolidColorBrush bs_top_3 = cfg.GetColor(Enum_ColorUsage.MenuBar_Modern, Enum_ColorStatus.Gradient7)?.Brush as SolidColorBrush;


            #endregion
            #region 重新设置值


            if (bs_back_1 != null &&
                bs_back_2 != null &&
                bs_back_3 != null &&
                bs_back_4 != null &&
                bs_back_5 != null)
            {

                // Same offsets and direction as the static defaults, so only the colours change.
                LinearGradientBrush _BS_Back = new LinearGradientBrush(new GradientStopCollection()
                {

                    new GradientStop()
                    {

                        Color = bs_back_1.Color,
                        Offset = 0,

                    },

                    new GradientStop()
                    {

                        Color = bs_back_2.Color,
                        Offset = 0.3,

                    },

                    new GradientStop()
                    {

                        Color = bs_back_3.Color,
                        Offset = 0.5,

                    },

                    new GradientStop()
                    {

                        Color = bs_back_4.Color,
                        Offset = 0.75,

                    },

                    new GradientStop()
                    {

                        Color = bs_back_5.Color,
                        Offset = 1

                    }

                });
                _BS_Back.StartPoint = new System.Windows.Point(0, 0);
                _BS_Back.EndPoint = new System.Windows.Point(0, 1);
                BS_Back = _BS_Back;

            }

            if (bs_top_1 != null &&
                bs_top_2 != null &&
                bs_top_3 != null)
            {

                LinearGradientBrush _BS_Top = new LinearGradientBrush(new GradientStopCollection()
                {

                    new GradientStop()
                    {

                        Color = bs_top_1.Color,
                        Offset = 0,

                    },

                    new GradientStop()
                    {

                        Color = bs_top_2.Color,
                        Offset = 0.5,

                    },

                    new GradientStop()
                    {

                        Color = bs_top_3.Color,
                        Offset = 1

                    }

                });
                _BS_Top.StartPoint = new System.Windows.Point(0, 0);
                _BS_Top.EndPoint = new System.Windows.Point(0, 1);
                BS_Top = _BS_Top;

            }


            #endregion


            // The static brushes were just swapped, so this bar is redrawn. The config is then
            // passed on to each group to update its own colours.
            InvalidateVisual();
            foreach (MenuBarGroup g in ui_groups)
                g.Update(cfg);

        }


        #endregion


        /// <summary>
        /// The clip is a rectangle with 3-unit rounded corners, so both fills get rounded corners.
        /// The top strip is a fixed 20 units high whatever the bar's height. Pop undoes the
        /// PushClip so later drawing is not clipped. Child groups are drawn above this content.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {

            base.OnRender(ctx);
            double d_width = ActualWidth;
            double d_height = ActualHeight;
            Rect r = new Rect(0, 0, d_width, d_height);
            ctx.PushClip(new RectangleGeometry(r, 3, 3));
            ctx.DrawRectangle(BS_Back, null, r);
            ctx.DrawRectangle(BS_Top, null, new Rect(0, 0, d_width, 20));
            ctx.Pop();

        }

        /// <summary>
        /// The clip and fills are computed from ActualWidth and ActualHeight, so a resize forces a
        /// redraw at the new size.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {

            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();

        }


        #region 键盘操作


        /// <summary>
        /// Arrow keys are marked handled even when Tree is null, so they never travel further. Left
        /// and Right move the tree's top label, while Up and Down pass 0 to the tree's focus
        /// movement. All other keys are left unhandled.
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


        #endregion


    }
}
