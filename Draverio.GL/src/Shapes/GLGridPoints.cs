/*
 * Generates a flat grid from an origin, a cell size and cell counts along X and Y. With the
 * GL_LINES draw code it writes one segment per grid line directly. Otherwise it builds the lattice
 * of grid points and hands it to MatrixManage, which lays them out for the current draw code. Data
 * is regenerated only when Dimension is 2, and each setter stores its value, raises IvProp and
 * rebuilds.
 */
using System.Collections.Generic;
using Draverio.Gcore;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 网状图形。
    /// </summary>
    public class GLGridPoints : GLDispersePoints
    {
        /// <summary>
        /// Defaults describe a single unit cell with its corner at the origin.
        /// </summary>
        private Point3F origin = new Point3F(0, 0, 0);
        private Size3F gridsize = new Size3F(1, 1, 1);
        private int gridnumx = 1;
        private int gridnumy = 1;
        private int gridnumz = 1;

        public GLGridPoints() : base()
        {
        }

        /// <summary>
        /// 原点。
        /// </summary>
        public Point3F Origin { get { return origin; } set { _SetOrigin(value); } }

        /// <summary>
        /// 网格大小。
        /// </summary>
        public Size3F GridSize { get { return gridsize; } set { _SetGridSize(value); } }

        /// <summary>
        /// X轴网格数量。
        /// </summary>
        public int GridNumX { get { return gridnumx; } set { _SetGridNumX(value); } }

        /// <summary>
        /// Y轴网格数量。
        /// </summary>
        public int GridNumY { get { return gridnumy; } set { _SetGridNumY(value); } }

        /// <summary>
        /// Z轴网格数量。
        /// </summary>
        public int GridNumZ { get { return gridnumz; } set { _SetGridNumZ(value); } }

        protected void _SetOrigin(Point3F value)
        {
            origin = value;
            IvProp(nameof(Origin));
            UpdateData();
        }

        protected void _SetGridSize(Size3F value)
        {
            gridsize = value;
            IvProp(nameof(GridSize));
            UpdateData();
        }

        protected void _SetGridNumX(int value)
        {
            gridnumx = value;
            IvProp(nameof(GridNumX));
            UpdateData();
        }

        protected void _SetGridNumY(int value)
        {
            gridnumy = value;
            IvProp(nameof(GridNumY));
            UpdateData();
        }

        protected void _SetGridNumZ(int value)
        {
            gridnumz = value;
            IvProp(nameof(GridNumZ));
            UpdateData();
        }

        public override GLPoints Clone()
        {
            GLGridPoints ret = new GLGridPoints();
            ret.Load(this);
            return ret;
        }

        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLGridPoints))
                return;
            // Values go straight into the fields, so no IvProp is raised and nothing is rebuilt
            // here.
            GLGridPoints that = (GLGridPoints)_that;
            origin = that.origin;
            gridsize = that.gridsize;
            gridnumx = that.gridnumx;
            gridnumy = that.gridnumy;
            gridnumz = that.gridnumz;
        }
        public override void UpdateData()
        {
            // While frozen, the setters still store their values but nothing is regenerated.
            if (IsFrozen) return;
            int k = 0, t = 0;
            IvUpdating();
            if (Dimension == 2)
            {
                if (GL_DrawCode == Core.GL_LINES)
                {
                    // There are gridnumx + 1 vertical and gridnumy + 1 horizontal lines, each with
                    // two endpoints of two floats. For example, GridNumX 2 and GridNumY 1 give 5
                    // lines, 10 vertices and 20 floats.
                    Data.Count = ((gridnumx + gridnumy + 2) * 2 * 2);
                    for (int i = 0; i <= gridnumx; i++)
                    {
                        // Vertical lines at each X step, spanning the full height gridnumy ×
                        // gridsize.Y.
                        PointF p1 = new PointF(origin.X + i * gridsize.X, origin.Y);
                        PointF p2 = new PointF(origin.X + i * gridsize.X, origin.Y + gridnumy * gridsize.Y);
                        WriteData(ref k, p1);
                        WriteData(ref k, p2);
                    }
                    for (int j = 0; j <= gridnumy; j++)
                    {
                        // Horizontal lines at each Y step, spanning the full width gridnumx ×
                        // gridsize.X.
                        PointF p1 = new PointF(origin.X, origin.Y + j * gridsize.Y);
                        PointF p2 = new PointF(origin.X + gridnumx * gridsize.X, origin.Y + j * gridsize.Y);
                        WriteData(ref k, p1);
                        WriteData(ref k, p2);
                    }
                    if (UsedIndicsData)
                    {
                        // The vertices are already in segment order, so the indices are just 0 … n
                        // − 1, one per vertex.
                        IndicsData.Count = (gridnumx + gridnumy + 2) * 2;
                        for (int i = 0; i < IndicsData.Count; i++)
                            IndicsData[t++] = LocalIndexToGlobal((uint)i);
                    }
                }
                else
                {
                    // Points are added with Y varying fastest, so point (i, j) lands at index i ×
                    // (gridnumy + 1) + j; GridNumX 2 and GridNumY 1 give 6 points.
                    List<PointF> data = new List<PointF>();
                    for (int i = 0; i <= gridnumx; i++)
                        for (int j = 0; j <= gridnumy; j++)
                        {
                            PointF p = new PointF(origin.X + i * gridsize.X, origin.Y + j * gridsize.Y);
                            data.Add(p);
                        }
                    // w and h are the point counts along X and Y, each one more than the cell
                    // count.
                    MatrixManage(data, gridnumx + 1, gridnumy + 1);
                }
            }
            IvUpdated();
        }
    }
}
