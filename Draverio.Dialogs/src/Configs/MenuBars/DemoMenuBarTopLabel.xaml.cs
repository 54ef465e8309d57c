/*
 * A tab-shaped label control that draws its own outline, colours itself by focus, selection and
 * hover, and lets the user delete the menu-bar tree node it shows. The outline path is built from
 * ActualWidth and ActualHeight, so it is rebuilt whenever the render size changes. Update picks
 * the stroke, fill and text brushes, and every input event and size change that can alter the look
 * calls it. The remove handler finds the enclosing DemoMenuBarSuit, removes the node from its
 * parent and then restores a clamped SelectedIndex on the suit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// DemoMenuBarTopLabel.xaml 的交互逻辑
    /// </summary>
    public partial class DemoMenuBarTopLabel : UserControl
    {
        /// <summary>
        /// Read by Update: while it is null the label can never show its selected look, even when
        /// IsSelected is true.
        /// </summary>
        internal DemoMenuBarSuit root;

        public DemoMenuBarTopLabel()
        {
            InitializeComponent();
            InitializeBackground();
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Tree is assigned before the background is built. In both constructors the first outline
        /// is made while the actual size is still 0, and OnRenderSizeChanged replaces it later.
        /// </summary>
        public DemoMenuBarTopLabel(DemoMenuBarTree tree)
        {
            InitializeComponent();
            Tree = tree;
            InitializeBackground();
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }



        // 构造DependencyProperty


        public DemoMenuBarTree Tree
        {
            get { return (DemoMenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree",
            typeof(DemoMenuBarTree),
            typeof(DemoMenuBarTopLabel),
            new PropertyMetadata());

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(object),
            typeof(DemoMenuBarTopLabel),
            new PropertyMetadata(null, OnPropertyChanged_Header));
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected",
            typeof(bool),
            typeof(DemoMenuBarTopLabel),
            new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        /// <summary>
        /// The type test lets subclasses through, and they can override the virtual
        /// OnIsSelectedChanged to react to selection.
        /// </summary>
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarTopLabel)
            {
                ((DemoMenuBarTopLabel)d).OnIsSelectedChanged(e);
            }
        }
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }


        public bool IsRemoving
        {
            get { return (bool)GetValue(IsRemovingProperty); }
            set { SetValue(IsRemovingProperty, value); }
        }
        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register(
            "IsRemoving",
            typeof(bool),
            typeof(DemoMenuBarTopLabel),
            new FrameworkPropertyMetadata(false)
            {
            });





        // 函数


        protected void InitializeBackground()
        {
            // ActualWidth and ActualHeight are 0 before the first layout, so the path drawn then
            // is degenerate until the size is known.
            double W = this.ActualWidth;
            double H = this.ActualHeight;
            double dx = 2;
            double dy = 2;
            double R = 3;

            // The outline has rounded top corners that stick out dx beyond the sides and dx above,
            // and feet that flare out a further dx and reach dy below the bottom. For W=60 and
            // H=20 it runs (-2,-1), (0,-3), (60,-3), (62,-1), (62,18), (64,20), (64,22), (-4,22),
            // (-4,20), (-2,18), and the figure is closed.
            StreamGeometry finger = new StreamGeometry();
            using (StreamGeometryContext gc = finger.Open())
            {
                gc.BeginFigure(new Point(-dx, -R + dx), true, true);
                gc.ArcTo(
                    new Point(-dx + dx, -R),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Clockwise,
                    true,
                    true);
                gc.LineTo(new Point(W + dx - dx, -R), true, true);
                gc.ArcTo(
                    new Point(W + dx, -R + dx),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Clockwise,
                    true,
                    true);
                gc.LineTo(new Point(W + dx, H - dx), true, true);
                gc.ArcTo(
                    new Point(W + dx + dx, H),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Counterclockwise,
                    true,
                    true);
                gc.LineTo(new Point(W + dx + dx, H + dy), true, true);
                gc.LineTo(new Point(-dx - dx, H + dy), true, true);
                gc.LineTo(new Point(-dx - dx, H), true, true);
                gc.ArcTo(
                    new Point(-dx, H - dx),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Counterclockwise,
                    true,
                    true);
            }

            UI_Back.Data = finger;
        }

        public void Update()
        {
            // The label looks selected only when a root exists and is either not auto-hiding or
            // currently shown. With IsAutoHide true and IsShow false, a selected label still draws
            // as unselected.
            bool isSelected = IsSelected && root != null && (!root.IsAutoHide || root.IsShow);
            // Keyboard focus wins over selection, and selection wins over hover. When none of them
            // holds, the stroke and fill are null, so no outline is painted.
            UI_Back.Stroke =
                (this.IsKeyboardFocusWithin)
                ? ((Brush)this.Resources["Resource_BorderBrush_IsFocused"])
                : (isSelected
                ? ((Brush)this.Resources["Resource_BorderBrush_IsSelected"])
                : (this.IsMouseOver
                ? ((Brush)this.Resources["Resource_BorderBrush_IsMouseOver"])
                : null));
            UI_Back.Fill =
                (this.IsKeyboardFocusWithin)
                ? ((Brush)this.Resources["Resource_Background_IsFocused"])
                : (isSelected
                ? ((Brush)this.Resources["Resource_Background_IsSelected"])
                : (this.IsMouseOver
                ? ((Brush)this.Resources["Resource_Background_IsMouseOver"])
                : null));
            // The text colour follows only the selection and ignores focus and hover.
            TB_0.Foreground = (isSelected ? Brushes.Black : Brushes.White);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// The outline depends on the actual size, so it is rebuilt here first and the brushes are
        /// then refreshed.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InitializeBackground();
            Update();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Update();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Update();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Update();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Update();
        }

        /// <summary>
        /// Clicks outside a DemoMenuBarSuit, or on a node without a parent, are ignored.
        /// </summary>
        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            DemoMenuBarSuit suit = this.FindAncestor<DemoMenuBarSuit>();
            if (suit == null)
            {
                return;
            }

            // Read before the index is reset to -1, so the old position can be restored after the
            // removal.
            int selectedIndex = suit.SelectedIndex;

            DemoMenuBarTree tqW = Tree;
            DemoMenuBarTree pqW = tqW?.Parent;
            if (tqW == null)
            {
                return;
            }
            if (pqW == null)
            {
                return;
            }
            // A node that is its parent's only child is never removed, so at least one sibling
            // always remains.
            if (pqW.Count < 2)
            {
                return;
            }

            // The suit's selection is cleared while the tree changes and is set again only after
            // the nodes are gone.
            suit.SelectedIndex = -1;

            pqW.Remove(tqW);

            while (pqW != null && pqW.Count == 0)
            {
                tqW = pqW;
                pqW = pqW.Parent;
                if (pqW == null)
                {
                    break;
                }
                pqW.Remove(tqW);
            }

            // The old index is clamped to the last child of the parent. For example, index 3 in a
            // parent that had 4 children and now has 3 becomes Math.Min(3, 2) = 2.
            selectedIndex = Math.Min(selectedIndex, pqW.Count - 1);
            suit.SelectedIndex = selectedIndex;
        }
    }
}
