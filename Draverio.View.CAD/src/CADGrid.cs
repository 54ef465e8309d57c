/*
 * Keeps a line grid with a fixed cell count covering whatever viewport is assigned to it. Setting
 * Viewport triggers MakeFillViewport. That method rescales the cell size by the X and Y factors
 * and shifts the origin in whole cells until the grid spans the viewport. It then rebuilds the
 * point source through InvalidatePointSources, but only when something changed. The plain
 * properties just store fields, so after changing them directly a caller has to invoke
 * InvalidatePointSources to see the new grid.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Linq;
using System.Windows;

using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using Draverio.GL.Shapes;

namespace Draverio.View.CAD
{
    public class CADGrid:GLVAOVBOSpirit
    {
        private PointF origin;
        private SizeF gridsize;
        private int gridnumx;
        private int gridnumy;
        /// <summary>
        /// These are per-step multipliers for the cell size. With the default 5, each rescale step
        /// multiplies or divides the cell by five.
        /// </summary>
        private int factorx;
        private int factory;

        /// <summary>
        /// In MakeFillViewport, a viewport whose width or height falls outside this range leaves
        /// the grid untouched.
        /// </summary>
        private SizeF viewportmininum;
        private SizeF viewportmaxinum;

        public CADGrid(GLCanvas _parent)
            :base(_parent, false)
        {
            // Vertices are drawn as GL_LINES, so consecutive pairs form separate segments.
            this.GL_DrawCode = GLFunc.GL_LINES;

            // The grid is excluded from hit testing.
            this.IsHitTestVisible = false;

            this.gridnumx = 500;
            this.gridnumy = 500;
            this.gridsize = new SizeF(50, 50);
            this.factorx = 5;
            this.factory = 5;
            this.viewportmininum = new SizeF(0.001f, 0.001f);
            this.viewportmaxinum = new SizeF(1000 * 1000, 1000 * 1000);

            // Builds the initial geometry from the defaults before any viewport is assigned: 500
            // by 500 cells of 50 units, which spans 25000 units per axis.
            this.InvalidatePointSources();
        }

        public RectF Viewport
        {
            get { return (RectF)this.GetValue(ViewportProperty); }
            set { SetValue(ViewportProperty, value); }
        }

        public static readonly DependencyProperty ViewportProperty =
            DependencyProperty.Register("Viewport", typeof(RectF), typeof(CADGrid), new PropertyMetadata(default(RectF), OnPropertyChanged_Viewport));
        private static void OnPropertyChanged_Viewport(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADGrid)
                ((CADGrid)d).OnViewportChanged(e);
        }
        /// <summary>
        /// Every viewport change refits the grid, so an override that skips the base call loses
        /// that behaviour.
        /// </summary>
        protected virtual void OnViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            this.MakeFillViewport();
        }

        public SizeF GridSize
        {
            get { return this.gridsize; }
            set { gridsize = value; }
        }
        public PointF Origin
        {
            get { return this.origin; }
            set { origin = value; }
        }
        public int GridNumX
        {
            get { return this.gridnumx; }
            set { gridnumx = value; }
        }
        public int GridNumY
        {
            get { return this.gridnumy; }
            set { gridnumy = value; }
        }
        public int FactorX
        {
            get { return this.factorx; }
            set { factorx = value; }
        }
        public int FactorY
        {
            get { return this.factory; }
            set { factory = value; }
        }
        public SizeF ViewportMininum
        {
            get { return this.viewportmininum; }
            set { viewportmininum = value; }
        }
        public SizeF ViewportMaxinum
        {
            get { return this.viewportmaxinum; }
            set { viewportmaxinum = value; }
        }

        /// <summary>
        /// Cell size is refitted first and the origin second, because origin snapping is computed
        /// in multiples of the final cell size. One counter is shared by all three loops, so their
        /// combined iterations are bounded together rather than each loop getting its own budget.
        /// </summary>
        public void MakeFillViewport()
        {
            RectF viewport = this.Viewport;

            bool isupdate = false;
            int count = 0;

            // A viewport smaller than the minimum or larger than the maximum in either axis
            // returns immediately, with no rescaling or snapping.
            if (viewport.Width < this.viewportmininum.Width)
                return;
            if (viewport.Width > this.viewportmaxinum.Width)
                return;
            if (viewport.Height < this.viewportmininum.Height)
                return;
            if (viewport.Height > this.viewportmaxinum.Height)
                return;

            // With 500 cells of 50, a viewport 30000 wide exceeds the 25000 span, so cells grow to
            // 250 (span 125000). Then 125000 / 5 = 25000 is not above 30000, so the loop stops. A
            // 1000 by 1000 viewport instead shrinks cells to 10, and stops there because 5000 / 5
            // = 1000 is no longer above 1000.
            do
            {
                bool isupsize = this.gridnumx * this.gridsize.Width < viewport.Width ||
                                this.gridnumy * this.gridsize.Height < viewport.Height;
                // Shrinking is chosen only when the span divided by the factor still exceeds the
                // viewport in both axes, so a shrink step never leaves the grid too small.
                bool isdnsize = this.gridnumx * this.gridsize.Width / this.factorx > viewport.Width &&
                                this.gridnumy * this.gridsize.Height / this.factory > viewport.Height;

                if (isupsize)
                {
                    this.gridsize.Width *= this.factorx;
                    this.gridsize.Height *= this.factory;
                }
                else if (isdnsize)
                {
                    this.gridsize.Width /= this.factorx;
                    this.gridsize.Height /= this.factory;
                }
                else
                    break;

                isupdate = true;
                count++;
            }
            while (count <= 50);

            // This is horizontal snapping. If the grid starts right of both zero and the
            // viewport's left edge, the origin moves left to a cell boundary. If its right end
            // falls short of the viewport's right edge, the origin moves right so the last cell
            // reaches that edge.
            do
            {
                bool islt = this.origin.X > 0 && this.origin.X > viewport.X;
                bool isrb = this.origin.X + this.gridnumx * this.gridsize.Width < viewport.Right;

                // The (int) cast truncates, so with cells of 50 and viewport.X 1234 the origin
                // becomes 24 * 50 = 1200. Math.Max keeps this branch from producing an origin
                // below zero.
                if (islt)
                    this.origin.X = Math.Max(0, (int)(viewport.X / this.gridsize.Width)) *
                                               this.gridsize.Width;
                else if (isrb)
                    this.origin.X = ((int)(viewport.Right / this.gridsize.Width) - this.gridnumx + 1) *
                                               this.gridsize.Width;
                else
                    break;

                isupdate = true;
                count++;
            }
            while (count <= 50);

            // Applies the same snapping to the vertical axis against viewport.Y and Bottom,
            // continuing with whatever remains of the shared counter.
            do
            {
                bool islt = this.origin.Y > 0 && this.origin.Y > viewport.Y;
                bool isrb = this.origin.Y + this.gridnumy * this.gridsize.Height < viewport.Bottom;

                if (islt)
                    this.origin.Y = Math.Max(0, (int)(viewport.Y / this.gridsize.Height)) *
                                               this.gridsize.Height;
                else if (isrb)
                    this.origin.Y = ((int)(viewport.Bottom / this.gridsize.Height) - this.gridnumy + 1) *
                                               this.gridsize.Height;
                else
                    break;

                isupdate = true;
                count++;
            }
            while (count <= 50);

            // Writes the adjusted origin and cell size back through the public setters, with
            // IsFrozen raised around the assignments.
            this.IsFrozen = true;
            this.Origin = this.origin;
            this.GridSize = this.gridsize;
            this.IsFrozen = false;

            // Geometry is rebuilt only when a loop changed something. A direct edit such as a new
            // GridNumX is therefore not picked up here unless a loop also fires.
            if (isupdate)
                this.InvalidatePointSources();
        }

        /// <summary>
        /// Replaces the point sources with one freshly generated 2D grid built from the current
        /// Origin, GridSize and grid counts, with Z components set to zero.
        /// </summary>
        public void InvalidatePointSources()
        {
            GLGridPoints gridpoints = new GLGridPoints();

            // The grid parameters are assigned while IsFrozen is true, and UpdateData is then
            // called explicitly to generate the points.
            gridpoints.IsFrozen = true;
            gridpoints.Dimension = 2;
            gridpoints.Origin = new Point3F(this.Origin.X, this.Origin.Y, 0);
            gridpoints.GridSize = new Size3F(this.GridSize.Width, this.GridSize.Height, 0);
            gridpoints.GridNumX = this.GridNumX;
            gridpoints.GridNumY = this.GridNumY;
            gridpoints.IsFrozen = false;

            gridpoints.UpdateData();

            // Clearing first leaves exactly one grid source, so repeated rebuilds do not
            // accumulate sources.
            this.PointSources.Clear();
            this.PointSources.Add(gridpoints);
        }

    }
}
