/*
 * Shows a popup overlay of drop-target buttons while a dock node is dragged, and reports which
 * target lies under a given point. Setting Tree opens or closes the popup, lays GD_Target over the
 * node's visible content, and chooses through E which buttons are enabled. It then walks up the
 * parents to find RootTree, and that change lays GD_Main over the outer panel. The buttons are
 * built once in the constructor, one for each Enum_MDockDrop value; OnEChanged shows or hides them
 * and both GetDrop overloads hit-test them. Setting SelectedDrop raises SelectedDropChanged and
 * moves a preview border into a cell of a two-by-two grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common;

namespace Draverio.Dock
{
    /// <summary>
    /// 客户端区中的鼠标拖拽区域窗口
    /// </summary>
    public partial class MDockDropView : Popup
    {
        public MDockDropView()
        {
            // InitializeButton adds children to GD_Center and GD_Main, so the component has to be
            // initialized first.
            InitializeComponent();
            // btns has to exist before anything changes E, because OnEChanged loops over it.
            InitializeButton();
            InitializeLocation();
        }
        /// <summary>
        /// 可触发拖拽区域的节点
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(MDockTree), typeof(MDockDropView), new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Tree)
            )
        );
        /// <summary>
        /// 可触发拖拽区域的节点
        /// </summary>
        public MDockTree Tree
        {
            get { return (MDockTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the instance method, which is virtual so a subclass can react to the
            // change.
            if (d is MDockDropView)
            {
                ((MDockDropView)d).OnTreeChanged(e);
            }
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The popup is open only while Tree is set and has an Ador, so a null Tree or a node
            // without one closes it.
            IsOpen = Tree != null && Tree.Ador != null;

            // RootTree is cleared first because a dependency property callback fires only when the
            // value changes. Without this reset, choosing a new Tree under the same root would
            // skip PlaceGridOut and leave GD_Main at its old bounds.
            RootTree = null;
            if (Tree == null)
            {
                return;
            }

            // When Tree has a TabBar, GD_Target is laid over the selected tab's adornment rather
            // than over the node itself.
            PlaceGridIn(Tree, GD_Target);

            // Auto-hide nodes enable no flagged buttons. A collapsed adornment enables All XOR
            // Content, which drops the Content flag when All includes it, so only the Content
            // button is hidden. Every other node enables All. OnEChanged keeps the None button
            // visible in all three cases.
            if (Tree.IsAutoHide)
            {
                E = Enum_MDockDrop.None;
            }
            else if (Tree.IsAdornatorCollapsed)
            {
                E = Enum_MDockDrop.All ^ Enum_MDockDrop.Content;
            }
            else
            {
                E = Enum_MDockDrop.All;
            }

            // Walks upward and stops at the first node, Tree itself included, whose E equals
            // Enum_MDock.Float, or else at the top. For example, with Tree → A (Float) → B, the
            // root is A. If no node is Float, the root is the topmost ancestor.
            MDockTree root = Tree;
            while (root.Parent != null)
            {
                if (root.E == Enum_MDock.Float)
                {
                    break;
                }
                root = root.Parent;
            }
            RootTree = root;
        }
        /// <summary>
        /// 实际父节点
        /// </summary>
        public static readonly DependencyProperty RootTreeProperty = DependencyProperty.Register(
            "RootTree", typeof(MDockTree), typeof(MDockDropView), new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_RootTree)
            )
        );
        /// <summary>
        /// 实际父节点
        /// </summary>
        public MDockTree RootTree
        {
            get { return (MDockTree)GetValue(RootTreeProperty); }
            set { SetValue(RootTreeProperty, value); }
        }
        private static void OnPropertyChanged_RootTree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockDropView)
            {
                ((MDockDropView)d).OnRootTreeChanged(e);
            }
        }
        protected virtual void OnRootTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null RootTree leaves GD_Main where it was, because PlaceGridOut returns early.
            PlaceGridOut(RootTree, GD_Main);
        }
        /// <summary>
        /// 模式
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register(
            "E", typeof(Enum_MDockDrop), typeof(MDockDropView), new PropertyMetadata(
                Enum_MDockDrop.All, new PropertyChangedCallback(OnPropertyChanged_E)
            )
        );
        /// <summary>
        /// 模式
        /// </summary>
        public Enum_MDockDrop E
        {
            get { return (Enum_MDockDrop)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockDropView)
            {
                ((MDockDropView)d).OnEChanged(e);
            }
        }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            // The None button is shown no matter what E holds. Every other button is shown when
            // its flag shares a bit with E. For example, with E = None, only the None button stays
            // visible.
            foreach (MDockDropButton btn in btns)
            {
                if (btn.E == Enum_MDockDrop.None)
                {
                    btn.Visibility = Visibility.Visible;
                    continue;
                }
                btn.Visibility = ((E & btn.E) != 0) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 选中的拖拽位置
        /// </summary>
        public static readonly DependencyProperty SelectedDropProperty = DependencyProperty.Register(
            "SelectedDrop", typeof(Enum_MDockDrop), typeof(MDockDropView), new PropertyMetadata(
                Enum_MDockDrop.None, new PropertyChangedCallback(OnPropertyChanged_SelectedDrop)
            )
        );
        /// <summary>
        /// 选中的拖拽位置
        /// </summary>
        public Enum_MDockDrop SelectedDrop
        {
            get { return (Enum_MDockDrop)GetValue(SelectedDropProperty); }
            set { SetValue(SelectedDropProperty, value); }
        }
        private static void OnPropertyChanged_SelectedDrop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockDropView)
            {
                ((MDockDropView)d).OnSelectedDropChanged(e);
            }
        }
        protected virtual void OnSelectedDropChanged(DependencyPropertyChangedEventArgs e)
        {
            // Subscribers are notified before the preview borders are rearranged.
            if (SelectedDropChanged != null)
            {
                SelectedDropChanged(this, e);
            }

            // Outer targets (the -side values) show BD_PlaceOut and inner targets show BD_PlaceIn.
            // None or any other value hides both borders.
            switch (SelectedDrop)
            {
                case Enum_MDockDrop.Leftside:
                case Enum_MDockDrop.Rightside:
                case Enum_MDockDrop.Upside:
                case Enum_MDockDrop.Downside:
                    BD_PlaceIn.Visibility = Visibility.Collapsed;
                    BD_PlaceOut.Visibility = Visibility.Visible;
                    break;
                case Enum_MDockDrop.Left:
                case Enum_MDockDrop.Right:
                case Enum_MDockDrop.Up:
                case Enum_MDockDrop.Down:
                case Enum_MDockDrop.Content:
                    BD_PlaceIn.Visibility = Visibility.Visible;
                    BD_PlaceOut.Visibility = Visibility.Collapsed;
                    break;
                default:
                    BD_PlaceIn.Visibility = Visibility.Collapsed;
                    BD_PlaceOut.Visibility = Visibility.Collapsed;
                    break;
            }

            // The cells form a two-by-two grid. Leftside takes column 0 across both rows (the left
            // half), and Upside takes row 0 across both columns (the top half). Values not matched
            // here leave BD_PlaceOut where it was, but the first switch has already collapsed it.
            switch (SelectedDrop)
            {
                case Enum_MDockDrop.Leftside:
                    Grid.SetRow(BD_PlaceOut, 0);
                    Grid.SetColumn(BD_PlaceOut, 0);
                    Grid.SetRowSpan(BD_PlaceOut, 2);
                    Grid.SetColumnSpan(BD_PlaceOut, 1);
                    break;
                case Enum_MDockDrop.Rightside:
                    Grid.SetRow(BD_PlaceOut, 0);
                    Grid.SetColumn(BD_PlaceOut, 1);
                    Grid.SetRowSpan(BD_PlaceOut, 2);
                    Grid.SetColumnSpan(BD_PlaceOut, 1);
                    break;
                case Enum_MDockDrop.Upside:
                    Grid.SetRow(BD_PlaceOut, 0);
                    Grid.SetColumn(BD_PlaceOut, 0);
                    Grid.SetRowSpan(BD_PlaceOut, 1);
                    Grid.SetColumnSpan(BD_PlaceOut, 2);
                    break;
                case Enum_MDockDrop.Downside:
                    Grid.SetRow(BD_PlaceOut, 1);
                    Grid.SetColumn(BD_PlaceOut, 0);
                    Grid.SetRowSpan(BD_PlaceOut, 1);
                    Grid.SetColumnSpan(BD_PlaceOut, 2);
                    break;
            }

            // The inner cases use the same half-grid layout for BD_PlaceIn. Content spans all four
            // cells, so the whole target is shaded.
            switch (SelectedDrop)
            {
                case Enum_MDockDrop.Left:
                    Grid.SetRow(BD_PlaceIn, 0);
                    Grid.SetColumn(BD_PlaceIn, 0);
                    Grid.SetRowSpan(BD_PlaceIn, 2);
                    Grid.SetColumnSpan(BD_PlaceIn, 1);
                    break;
                case Enum_MDockDrop.Right:
                    Grid.SetRow(BD_PlaceIn, 0);
                    Grid.SetColumn(BD_PlaceIn, 1);
                    Grid.SetRowSpan(BD_PlaceIn, 2);
                    Grid.SetColumnSpan(BD_PlaceIn, 1);
                    break;
                case Enum_MDockDrop.Up:
                    Grid.SetRow(BD_PlaceIn, 0);
                    Grid.SetColumn(BD_PlaceIn, 0);
                    Grid.SetRowSpan(BD_PlaceIn, 1);
                    Grid.SetColumnSpan(BD_PlaceIn, 2);
                    break;
                case Enum_MDockDrop.Down:
                    Grid.SetRow(BD_PlaceIn, 1);
                    Grid.SetColumn(BD_PlaceIn, 0);
                    Grid.SetRowSpan(BD_PlaceIn, 1);
                    Grid.SetColumnSpan(BD_PlaceIn, 2);
                    break;
                case Enum_MDockDrop.Content:
                    Grid.SetRow(BD_PlaceIn, 0);
                    Grid.SetColumn(BD_PlaceIn, 0);
                    Grid.SetRowSpan(BD_PlaceIn, 2);
                    Grid.SetColumnSpan(BD_PlaceIn, 2);
                    break;
            }
        }
        /// <summary>
        /// 当改变最終拖拽位置时发生
        /// </summary>
        public event DependencyPropertyChangedEventHandler SelectedDropChanged;

        /// <summary>
        /// Holds one button for each enum value, in enumeration order. Both GetDrop overloads
        /// return the first button hit in this order.
        /// </summary>
        private List<MDockDropButton> btns;
        /// <summary>
        /// 初始化拖拽按钮
        /// </summary>
        protected void InitializeButton()
        {
            btns = new List<MDockDropButton>();
            // Enum.GetValues yields every named value, so None and All get buttons too. All falls
            // to the default branch and goes into GD_Main.
            foreach (var e in Enum.GetValues(typeof(Enum_MDockDrop)))
            {
                var btn = new MDockDropButton();
                btn.E = (Enum_MDockDrop)e;
                btns.Add(btn);
                // The center cluster holds None and the five inner targets. The outer side buttons
                // and All go into GD_Main.
                switch ((Enum_MDockDrop)e)
                {
                    case Enum_MDockDrop.None:
                    case Enum_MDockDrop.Left:
                    case Enum_MDockDrop.Right:
                    case Enum_MDockDrop.Up:
                    case Enum_MDockDrop.Down:
                    case Enum_MDockDrop.Content:
                        GD_Center.Children.Add(btn);
                        break;
                    default:
                        GD_Main.Children.Add(btn);
                        break;
                }
            }
        }
        /// <summary>
        /// 初始化界面的位置信息
        /// </summary>
        protected void InitializeLocation()
        {
            // With AbsolutePoint and zero offsets, the popup's top-left sits at the screen origin.
            // That is why the screen coordinates PlaceGrid writes into Canvas.Left and Canvas.Top
            // line up with the real element.
            Placement = PlacementMode.AbsolutePoint;
            HorizontalOffset = 0;
            VerticalOffset = 0;
            AllowsTransparency = true;
        }
        /// <summary>
        /// 放置界面到绝对位置
        /// </summary>
        /// <param name="fe">父界面</param>
        /// <param name="grid">子节点</param>
        protected void PlaceGrid(FrameworkElement fe, Grid grid)
        {
            // Starts from (0,0) so that, if the screen conversion throws, the grid is still given
            // fe's size, pinned at the origin.
            Point p = new Point(0, 0);
            try
            {
                // Converts fe's top-left to screen coordinates and then passes the point through
                // TransformFromDeviceDPI. GetDrop(Point) uses the same pair of conversions.
                p = fe.PointToScreen(new Point(0, 0));
                p = fe.TransformFromDeviceDPI(p);
            }
            // 此方法在此应用程序已经退出时可能被调
            catch (Exception e) { }
            Canvas.SetLeft(grid, p.X);
            Canvas.SetTop(grid, p.Y);
            grid.Width = fe.ActualWidth;
            grid.Height = fe.ActualHeight;
        }
        /// <summary>
        /// 放置界面到内部截图位置
        /// </summary>
        /// <param name="tree">节点容器</param>
        /// <param name="grid">子节点</param>
        protected void PlaceGridIn(MDockTree tree, Grid grid)
        {
            if (tree == null)
            {
                return;
            }
            IMDockAdor ador = tree.Ador;
            // For a tabbed node, the target is the selected tab's adornment rather than the node's
            // own Ador.
            if (tree.TabBar != null)
            {
                ador = tree.TabBar.SelectedItem.Ador;
            }
            // This check also catches a null adornment, leaving the grid where it was.
            if (!(ador is FrameworkElement))
            {
                return;
            }
            var fe = ((FrameworkElement)ador);
            PlaceGrid(fe, grid);
        }
        /// <summary>
        /// 放置界面到大截图位置
        /// </summary>
        /// <param name="tree">节点容器</param>
        /// <param name="grid">子节点</param>
        protected void PlaceGridOut(MDockTree tree, Grid grid)
        {
            if (tree == null)
            {
                return;
            }
            // The outer placement prefers the node's Panel and falls back to the inner adornment
            // when there is no panel.
            if(tree.Panel != null)
            {
                var fe = tree.Panel;
                PlaceGrid(fe, grid);
                return;
            }
            PlaceGridIn(tree, grid);
        }

        /// <summary>
        /// Hit-tests in each button's own coordinates, and the bounds are inclusive. For a 40×40
        /// button, the point (40,10) still counts, because only X &gt; 40 is rejected.
        /// </summary>
        internal Enum_MDockDrop GetDrop(MouseEventArgs e)
        {
            foreach (MDockDropButton btn in btns)
            {
                Point p = e.GetPosition(btn);
                if ((p.X < 0) || (p.Y < 0) || (p.X > btn.ActualWidth) || (p.Y > btn.ActualHeight))
                {
                    continue;
                }
                return btn.E;
            }
            return Enum_MDockDrop.None;
        }
        /// <summary>
        /// wp must be in the same units that TransformFromDeviceDPI returns. A button whose
        /// conversion throws is skipped, and the loop moves on to the next one.
        /// </summary>
        internal Enum_MDockDrop GetDrop(Point wp)
        {
            foreach (MDockDropButton btn in btns)
            {
                try
                {
                    Point p = btn.PointToScreen(new Point(0, 0));
                    p = btn.TransformFromDeviceDPI(p);
                    if (wp.X < p.X)
                    {
                        continue;
                    }
                    if (wp.Y < p.Y)
                    {
                        continue;
                    }
                    if (wp.X > p.X + btn.ActualWidth)
                    {
                        continue;
                    }
                    if (wp.Y > p.Y + btn.ActualHeight)
                    {
                        continue;
                    }
                    return btn.E;
                }
                // 此方法在此应用程序已经退出时可能被调
                catch(Exception e) { }
            }
            return Enum_MDockDrop.None;
        }
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // The popup takes its size from App.MW.MaximizeSize, falling back to 800×600 when that
            // is null.
            Width = App.MW.MaximizeSize?.Width ?? 800;
            Height = App.MW.MaximizeSize?.Height ?? 600;
            // Climbs the visual parents of Child to the element whose ToString text is the
            // PopupRoot type name, and gives it the popup's size.
            if (Child != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(Child);
                while (parent != null)
                {
                    if ((parent is FrameworkElement) && parent.ToString().Equals("System.Windows.Controls.Primitives.PopupRoot"))
                    {
                        FrameworkElement pr = (FrameworkElement)parent;
                        pr.Width = Width;
                        pr.Height = Height;
                        var names = pr.GetType().GetProperties();
                    }
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }
        }
    }
}
