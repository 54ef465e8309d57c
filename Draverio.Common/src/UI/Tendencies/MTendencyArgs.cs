/*
 * Provides the drawing and data parts of a tendency chart. MTendencyBackground draws the grid
 * behind the chart. It finds its MTendencyBox ancestor when loaded and uses that box's logical
 * viewport, division counts, decimal digits and GetPoint mapping to draw a framed area, dashed
 * grid lines and axis labels. MTendencyBlock holds a list of MTendencyPoint objects for a parent
 * MTendencyBoxCore. It keeps a bounding rectangle of those points and raises Changed with an
 * MTendencyBlockEventArgs for each edit. The two event-argument classes carry a moved vector and a
 * block change kind with an index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Draverio.Common.UI.Tendencies
{ 
    /// <summary>
    /// Carries the displacement vector of a key point that is being dragged; the vector is fixed at
    /// construction.
    /// </summary>
    public class MTendencyKeyPointMovingEventArgs : EventArgs
    {
        Vector move;
        public MTendencyKeyPointMovingEventArgs(Vector _move)
        { move = _move; }
        public Vector Move { get { return move; } }
    }

    /// <summary>
    /// Draws only after OnLoaded has found the owning MTendencyBox; while box is null OnRender
    /// paints nothing.
    /// </summary>
    class MTendencyBackground : UserControl
    {
        MTendencyBox box;
        static readonly Brush Border_Brush = new SolidColorBrush(new Color()
        { A = 255, R = 016, G = 016, B = 16 });
        static readonly Brush Virt_Brush = new SolidColorBrush(new Color()
        { A = 255, R = 160, G = 160, B = 160 });
        static readonly Brush Border_Background = new SolidColorBrush(new Color()
        { A = 255, R = 252, G = 252, B = 255 });
        static readonly Brush Font_Background = new SolidColorBrush(new Color()
        { A = 255, R = 16, G = 16, B = 16 });
        static readonly System.Windows.Media.Pen Border_Pen = new System.Windows.Media.Pen(Border_Brush, 1.5d);
        /// <summary>
        /// Grid lines use a thinner, lighter pen dashed 4 on and 4 off, so they stay behind the
        /// solid border.
        /// </summary>
        static readonly System.Windows.Media.Pen Virt_Pen = new System.Windows.Media.Pen(Virt_Brush, 0.75d)
        { DashStyle =new DashStyle(new double[] { 4, 4 }, 0)};

        static readonly System.Windows.Media.Typeface Font_Typeface = new System.Windows.Media.Typeface(new FontFamily("微软雅黑"), 
            FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        static readonly double Font_Size = 9d;

        public MTendencyBackground()
        {
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;

            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }
        /// <summary>
        /// Converts each logical value through box.GetPoint, so the frame, grid lines and labels
        /// follow the box's current viewport and scale on every redraw.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (box == null) return;
            Rect vp = box.LogicalViewport;

            // The corners come from the viewport's logical left/bottom and right/top values; the
            // rectangle between the two mapped points is the frame.
            Point lt = box.GetPoint(vp.Left, vp.Bottom);
            Point rb = box.GetPoint(vp.Right, vp.Top);

            ctx.DrawRoundedRectangle(Border_Background, Border_Pen, new Rect(lt, rb), 2, 2);
            
            // Divides the width into HorizontalDivision steps and labels each start value, so the
            // right edge itself gets no label; for X=0, Width=100 and 4 divisions the labels are
            // 0, 25, 50 and 75.
            for (int i = 0; i < box.HorizontalDivision; i++)
            {
                double pos = vp.X + vp.Width * i / box.HorizontalDivision;
                // HorizontalFloatTail sets the digit count in the fixed-point format, so a value
                // of 2 builds "{0:f2}" and 25 is shown as 25.00.
                FormattedText tx = new FormattedText(
                    string.Format("{0:f" + box.HorizontalFloatTail + "}", pos), 
                    System.Threading.Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight, Font_Typeface, Font_Size, Font_Background);

                lt = box.GetPoint(pos, vp.Bottom);
                rb = box.GetPoint(pos, vp.Top);
                // Step 0 lies on the frame's edge, which the border already draws, so the dashed
                // line is skipped there.
                if (i > 0) ctx.DrawLine(Virt_Pen, lt, rb);

                // The label sits 2 pixels past the mapped point at the viewport's top value for
                // that column.
                rb.Y += 2;
                ctx.DrawText(tx, rb);
            }
            for (int i = 0; i < box.VerticalDivision; i++)
            {
                // Same stepping on the vertical axis: VerticalDivision rows starting at vp.Y, with
                // VerticalFloatTail digits.
                double pos = vp.Y + vp.Height * i / box.VerticalDivision;
                FormattedText tx = new FormattedText(
                    string.Format("{0:f" + box.VerticalFloatTail + "}", pos), 
                    System.Threading.Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight, Font_Typeface, Font_Size, Font_Background);

                lt = box.GetPoint(vp.Left, pos);
                rb = box.GetPoint(vp.Right, pos);
                if (i > 0) ctx.DrawLine(Virt_Pen, lt, rb);

                // Moves the label left by its own width plus 2 pixels and up by its height, so it
                // ends just outside the left edge.
                lt.X -= (tx.Width + 2); lt.Y -= tx.Height;
                ctx.DrawText(tx, lt);
            }
        }
        /// <summary>
        /// The box is looked up only once loaded, when the element sits in the visual tree;
        /// InvalidateVisual then forces the first real draw.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.box = WPFExtends.FindAncestor<MTendencyBox>(this);
            this.InvalidateVisual();
        }
        /// <summary>
        /// Clearing the box on unload makes OnRender draw nothing until the control is loaded
        /// again.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.box = null;
        }
        /// <summary>
        /// Every label and line position depends on the rendered size, so any size change triggers
        /// a full redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }
    }
    /// <summary>
    /// Holds a run of points for one parent core and keeps Dimension as the bounding rectangle of
    /// the points added or replaced.
    /// </summary>
    class MTendencyBlock : IDisposable
    {
        public const int Capacity = 256;

        public MTendencyBlock(MTendencyBoxCore _parent)
        { 
            parent = _parent; points = new List<MTendencyPoint>();
            dimension = new MTendencyRectangle(); id = -1;
        }
        /// <summary>
        /// Detaches from the parent, so Pen falls back to 0 and Prev and Next return null
        /// afterwards, and empties the point list.
        /// </summary>
        public void Dispose()
        {
            parent = null; 
            if (points != null) points.Clear();
        }
        MTendencyBoxCore parent;
        public MTendencyBoxCore Parent { get { return this.parent; } }
        List<MTendencyPoint> points;
        public IList<MTendencyPoint> Points { get { return this.points; } }
        MTendencyRectangle dimension;
        public MTendencyRectangle Dimension { get { return dimension; } }
        int id;
        public int ID { get { return this.id; } set { this.id = value; } }
        /// <summary>
        /// Points take their pen from the parent core, and 0 when the block has no parent.
        /// </summary>
        public int Pen { get { return parent == null ? 0 : parent.Pen; } }
        /// <summary>
        /// Prev and Next treat ID as this block's index in parent.Blocks, so ID must be kept equal
        /// to that position for the neighbours to be correct.
        /// </summary>
        public MTendencyBlock Prev
        {
            get
            {
                if (parent == null) return null;

                int oid = id;
                if (oid - 1 >= 0) return parent.Blocks[oid - 1];
                return null;
            }
        }
        public MTendencyBlock Next
        {
            get
            {
                if (parent == null) return null;

                int oid = id;
                if (oid + 1 < parent.Blocks.Count()) return parent.Blocks[oid + 1];
                return null;
            }
        }

        /// <summary>
        /// Handlers get the change kind and the affected point index; Reset carries index 0.
        /// </summary>
        public event MTendencyBlockEventHandler Changed;
        protected void IvReset()
        {
            if (Changed != null) Changed(this, new MTendencyBlockEventArgs(Enum_MTendencyBlockEvent.Reset));
        }
        protected void IvInsert(int id)
        {
            if (Changed != null) Changed(this, new MTendencyBlockEventArgs(Enum_MTendencyBlockEvent.Insert, id));
        }
        protected void IvRemove(int id)
        {
            if (Changed != null) Changed(this, new MTendencyBlockEventArgs(Enum_MTendencyBlockEvent.Remove, id));
        }
        protected void IvReplace(int id)
        {
            if (Changed != null) Changed(this, new MTendencyBlockEventArgs(Enum_MTendencyBlockEvent.Replace, id));
        }

        /// <summary>
        /// The first point sets the bounding rectangle to itself; each later point widens it
        /// through Append. Changed then reports the new point's index, Count - 1.
        /// </summary>
        public void Add(MTendencyPoint point)
        {
            points.Add(point);
            if (points.Count() == 1) dimension = new MTendencyRectangle(point.X, point.Y);
            else dimension.Append(point.X, point.Y);
            this.IvInsert(points.Count() - 1);
        }
        public void Insert(int index, MTendencyPoint point)
        {
            points.Add(point);
            if (points.Count() == 1) dimension = new MTendencyRectangle(point.X, point.Y);
            else dimension.Append(point.X, point.Y);

            this.IvInsert(points.Count() - 1);
        }
        /// <summary>
        /// The new point widens Dimension through Append before Replace is raised for that index.
        /// </summary>
        public void Replace(int index, MTendencyPoint point)
        {
            points[index] = point;
            dimension.Append(point.X, point.Y);
            this.IvReplace(index);
        }
        /// <summary>
        /// Removes the point and raises Remove with its former index; Dimension is left as it is.
        /// </summary>
        public void RemoveAt(int index)
        {
            points.RemoveAt(index);
            IvRemove(index);
        }

        /// <summary>
        /// 将此块分割为两块，并返回分割的结果
        /// </summary>
        public IEnumerable<MTendencyBlock> Split()
        {
            // Both halves share this block's parent but start with ID -1 and no Changed handlers;
            // this block is not modified.
            MTendencyBlock nA = new MTendencyBlock(parent);
            MTendencyBlock nB = new MTendencyBlock(parent);

            // Integer division puts the extra point into the second half: 5 points give 2 in nA
            // and 3 in nB.
            int half = points.Count() / 2;
            for (int i = 0; i < half; i++) nA.Add(points[i]);
            for (int i = half; i < points.Count(); i++) nB.Add(points[i]);

            // This is an iterator, so the two blocks are built only when the result is enumerated,
            // and again on each new enumeration.
            yield return nA; yield return nB;
        }
    }
    public class MTendencyBlockEventArgs : EventArgs
    {
        Enum_MTendencyBlockEvent e;
        int i;
        public MTendencyBlockEventArgs(Enum_MTendencyBlockEvent _e)
        { e = _e; i = 0; }
        public MTendencyBlockEventArgs(Enum_MTendencyBlockEvent _e, int _i)
        { e = _e; i = _i; }
        public Enum_MTendencyBlockEvent E { get { return this.e; } }
        public int I { get { return this.i; } }
    }
}
