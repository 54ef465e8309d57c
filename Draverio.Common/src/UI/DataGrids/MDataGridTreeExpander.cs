/*
 * A 12 by 12 triangle glyph drawn beside a tree row in a data grid, shaped by whether the bound
 * MTreeCore node is expanded. It draws nothing for a null node or one without children. It redraws
 * when the node, IsSelected, mouse hover or the node's IsExpand property changes. Colours come
 * from shared static brushes and pens that the static constructor freezes. IsSelected picks the
 * selected pen, and hovering fills the shape with the matching foreground colour.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    using Draverio.Common.UI.TreeViews;

    /// <summary>
    /// 树状界面左侧的展开按钮
    /// </summary>
    public class MDataGridTreeExpander : UserControl
    {
        /// <summary>
        /// 默认背景色
        /// </summary>
        public static Brush Background_Default;

        /// <summary>
        /// 默认前景色
        /// </summary>
        public static Brush Foreground_Default;

        /// <summary>
        /// 被选中时背景色
        /// </summary>
        public static Brush Background_Selected;

        /// <summary>
        /// 被选中时前景色
        /// </summary>
        public static Brush Foreground_Selected;

        /// <summary>
        /// 默认笔
        /// </summary>
        public static Pen Pen_Default;

        /// <summary>
        /// 被选中时笔
        /// </summary>
        public static Pen Pen_Selected;

        /// <summary>
        /// <see cref="Tree"/>
        /// </summary>
        public static readonly DependencyProperty TreeProperty;

        /// <summary>
        /// <see cref="IsSelected"/>
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty;

        /// <summary>
        /// Builds the shared brushes and pens before any instance exists; each pen wraps its
        /// foreground brush, so the outline and the hover fill share a colour.
        /// </summary>
        static MDataGridTreeExpander()
        {
            MDataGridTreeExpander.Background_Default = Brushes.Transparent;
            MDataGridTreeExpander.Foreground_Default = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
            // The selected background is the same transparent brush, so a selected glyph that is
            // not hovered is only outlined.
            MDataGridTreeExpander.Background_Selected = MDataGridTreeExpander.Background_Default;
            MDataGridTreeExpander.Foreground_Selected = Brushes.White;
            MDataGridTreeExpander.Pen_Default = new Pen(MDataGridTreeExpander.Foreground_Default, 1);
            MDataGridTreeExpander.Pen_Selected = new Pen(MDataGridTreeExpander.Foreground_Selected, 1);

            MDataGridTreeExpander.TreeProperty = DependencyProperty.Register("Tree", typeof(MTreeCore), typeof(MDataGridTreeExpander), new PropertyMetadata(null, OnPropertyChanged_Tree));
            MDataGridTreeExpander.IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(MDataGridTreeExpander), new PropertyMetadata(false, OnPropertyChanged_IsSelected));

            // Freezing lets every instance, on any thread, share these objects; they can no longer
            // be modified, though the static fields can still be reassigned.
            MDataGridTreeExpander.Background_Default.Freeze();
            MDataGridTreeExpander.Foreground_Default.Freeze();
            MDataGridTreeExpander.Background_Selected.Freeze();
            MDataGridTreeExpander.Foreground_Selected.Freeze();
            MDataGridTreeExpander.Pen_Default.Freeze();
            MDataGridTreeExpander.Pen_Selected.Freeze();
        }

        /// <summary>
        /// 构造
        /// </summary>
        public MDataGridTreeExpander()
        {
            // The fixed size matches the 3 to 9 coordinate range used in OnRender, leaving a
            // 3-unit margin on each side.
            this.Width = 12;
            this.Height = 12;
            this.VerticalAlignment = VerticalAlignment.Center;
            this.HorizontalAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// 所关联的树状数据
        /// </summary>
        public MTreeCore Tree
        {
            get { return (MTreeCore)this.GetValue(TreeProperty); }
            set { this.SetValue(TreeProperty, value); }
        }

        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridTreeExpander)
                ((MDataGridTreeExpander)d).OnTreeChanged(e);
        }

        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moves the PropertyChanged subscription from the old node to the new one, so only the
            // current node triggers redraws.
            if (e.OldValue is MTreeCore) (e.OldValue as MTreeCore).PropertyChanged -= this.OnTreePropertyChanged;
            if (e.NewValue is MTreeCore) (e.NewValue as MTreeCore).PropertyChanged += this.OnTreePropertyChanged;
            this.InvalidateVisual();
        }

        /// <summary>
        /// 当前项被选择时
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridTreeExpander)
                ((MDataGridTreeExpander)d).OnIsSelectedChanged(e);
        }

        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // Missing and leaf nodes draw nothing, leaving the space empty.
            if (this.Tree == null) return;
            if (this.Tree.Children.Count() == 0) return;

            var bg = this.IsSelected ? MDataGridTreeExpander.Background_Selected : MDataGridTreeExpander.Background_Default;
            var pen = this.IsSelected ? MDataGridTreeExpander.Pen_Selected : MDataGridTreeExpander.Pen_Default;
            var shape = new StreamGeometry();

            // On hover, the triangle is filled with the foreground colour for the current
            // selection state, matching its outline.
            if (this.IsMouseOver) bg = this.IsSelected ? MDataGridTreeExpander.Foreground_Selected : MDataGridTreeExpander.Foreground_Default;

            using (var show = shape.Open())
            {
                // An expanded node gets a right triangle in the lower-right corner at (9,9),
                // (3,9), (9,3); a collapsed node gets a right-pointing triangle with its tip at
                // (9,6) and its base from (3,3) to (3,9).
                if (this.Tree.IsExpand)
                {
                    // The figure is filled and closed, so both the brush and the pen apply to the
                    // whole triangle.
                    show.BeginFigure(new Point(9, 9), true, true);
                    show.LineTo(new Point(3, 9), true, true);
                    show.LineTo(new Point(9, 3), true, true);
                }
                else
                {
                    show.BeginFigure(new Point(9, 6), true, true);
                    show.LineTo(new Point(3, 9), true, true);
                    show.LineTo(new Point(3, 3), true, true);
                }
            }

            ctx.DrawGeometry(bg, pen, shape);
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // IsMouseOver changes the fill, so entering and leaving force a redraw.
            this.InvalidateVisual();
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.InvalidateVisual();
        }

        private void OnTreePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsExpand changes the drawn shape; other node property changes are ignored.
            if (e.PropertyName.Equals("IsExpand"))
                this.InvalidateVisual();
        }
    }
}
