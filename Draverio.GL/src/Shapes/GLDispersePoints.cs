/*
 * Base for shapes whose vertices are computed from parameters. It turns a point list into Data
 * (two floats per PointF, three per Point3F) and, when UsedIndicsData is set, into IndicsData.
 * SequenceManage treats the points as a chain, and MatrixManage treats them as a row-major grid of
 * w points per row and h rows; both choose the layout from GL_DrawCode. Subclasses build their
 * points in UpdateData and pass them here, and changing Accuracy or the draw code reruns
 * UpdateData so the layout follows. In every writer, k is the float cursor passed by ref to
 * WriteData and t is the next IndicsData slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Gcore;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 离散图形。
    /// </summary>
    public abstract class GLDispersePoints : GLPoints
    {
        /// <summary>
        /// Subdivision count read by subclasses; GLCylinderPoints turns it into Accuracy + 1
        /// layers.
        /// </summary>
        private int accuracy = 256;

        public GLDispersePoints() : base()
        {
            // Written through the field instead of the property, so construction skips the rebuild
            // that _Set_GL_DrawCode performs.
            gl_drawcode = 0;
        }

        /// <summary>
        /// 精确度。
        /// 约束值为不小于4
        /// </summary>
        public int Accuracy { get { return accuracy; } set { _SetAccuracy(value); } }

        protected virtual void _SetAccuracy(int value)
        {
            // Values below 4 are raised to 4 (0 or -10 both become 4), which also keeps any
            // division by Accuracy away from zero.
            accuracy = Math.Max(4, value);
            IvProp(nameof(Accuracy));
            UpdateData();
        }

        protected override void _Set_GL_DrawCode(uint value)
        {
            // Both writers choose their vertex layout from the draw code, so Data has to be
            // rebuilt whenever the code changes.
            base._Set_GL_DrawCode(value);
            UpdateData();
        }

        public override bool CanUpdateData()
        {
            return true;
        }

        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLDispersePoints))
                return;
            GLDispersePoints that = (GLDispersePoints)_that;
            // Copied raw, bypassing the clamp, IvProp and rebuild that _SetAccuracy performs.
            accuracy = that.accuracy;
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <param name="pts"></param>
        protected void SequenceManage(List<PointF> pts)
        {
            // Every Data.Count below equals vertices × 2 and is set before any WriteData call, so
            // the cursor k fills exactly the space sized for it.
            int k = 0, t = 0;
            switch (GL_DrawCode)
            {
                case Core.GL_LINES:
                    // Indexed lines store each point once and join neighbours by index pairs. For
                    // example, 4 points give 8 floats and the indices 0,1 1,2 2,3, that is (4 − 1)
                    // × 2 = 6 indices.
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 2;
                        IndicsData.Count = (pts.Count() - 1) * 2;
                        foreach (PointF p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i < pts.Count() - 1; i++)
                        {
                            IndicsData[t++] = LocalIndexToGlobal((uint)i);
                            IndicsData[t++] = LocalIndexToGlobal((uint)(i + 1));
                        }
                    }
                    else
                    {
                        // Without indices, each inner point is written twice: once as the end of
                        // one segment and once as the start of the next. For example, 4 points
                        // give 3 segments, 6 vertices and 12 floats.
                        Data.Count = (pts.Count() - 1) * 2 * 2;
                        for (int i = 0; i < pts.Count() - 1; i++)
                        {
                            PointF p1 = pts[i];
                            PointF p2 = pts[i + 1];
                            WriteData(ref k, p1);
                            WriteData(ref k, p2);
                        }
                    }
                    break;
                case Core.GL_TRIANGLES:
                    // TriangleCutter turns the point list into triangles and is disposed when the
                    // case ends. CutI yields indices into pts, while Cut yields whole triangles
                    // with corners P0, P1 and P2.
                    using (var cutter = new TriangleCutter())
                    {
                        if (UsedIndicsData)
                        {
                            var target = cutter.CutI(pts);
                            // The vertices are the points unchanged and the cutter supplies the
                            // whole index list, so its length sets IndicsData.Count directly.
                            Data.Count = pts.Count() * 2;
                            IndicsData.Count = target.Count();
                            foreach (PointF p in pts)
                                WriteData(ref k, p);
                            foreach (uint i in target)
                                IndicsData[t++] = LocalIndexToGlobal(i);
                        }
                        else
                        {
                            var target = cutter.Cut(pts);
                            // Each triangle is written as three full vertices, so shared corners
                            // repeat; 2 triangles give 6 vertices and 12 floats.
                            Data.Count = target.Count() * 3 * 2;
                            foreach (var tri in target)
                            {
                                WriteData(ref k, tri.P0);
                                WriteData(ref k, tri.P1);
                                WriteData(ref k, tri.P2);
                            }
                        }
                    }
                    break;
                default:
                    // Any other draw code writes the points in order, and with indices enabled the
                    // index list is simply 0, 1, …, n − 1.
                    Data.Count = pts.Count() * 2;
                    foreach (PointF p in pts)
                        WriteData(ref k, p);
                    if (UsedIndicsData)
                    {
                        IndicsData.Count = pts.Count();
                        for (int i = 0; i < pts.Count(); i++)
                            IndicsData[t++] = LocalIndexToGlobal((uint)i);
                    }
                    break;
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <param name="pts"></param>
        protected void SequenceManage(List<Point3F> pts)
        {
            // Same chain layout as the PointF overload, but with three floats per vertex. This
            // overload has no triangle case, so GL_TRIANGLES falls to the plain in-order branch.
            int k = 0, t = 0;
            if (GL_DrawCode == Core.GL_LINES)
            {
                if (UsedIndicsData)
                {
                    // Example: 4 points give 12 floats and the same 6 indices as in the
                    // two-dimensional case.
                    Data.Count = pts.Count() * 3;
                    IndicsData.Count = (pts.Count() - 1) * 2;
                    foreach (Point3F p in pts)
                        WriteData(ref k, p);
                    for (int i = 0; i < pts.Count() - 1; i++)
                    {
                        IndicsData[t++] = LocalIndexToGlobal((uint)i);
                        IndicsData[t++] = LocalIndexToGlobal((uint)(i + 1));
                    }
                }
                else
                {
                    // 4 points give 3 segments of 2 vertices each, which is 18 floats.
                    Data.Count = (pts.Count() - 1) * 2 * 3;
                    for (int i = 0; i < pts.Count() - 1; i++)
                    {
                        Point3F p1 = pts[i];
                        Point3F p2 = pts[i + 1];
                        WriteData(ref k, p1);
                        WriteData(ref k, p2);
                    }
                }
            }
            else
            {
                // Points are written once each in list order; indices, if used, are the identity
                // sequence.
                Data.Count = pts.Count() * 3;
                foreach (Point3F p in pts)
                    WriteData(ref k, p);
                if (UsedIndicsData)
                {
                    IndicsData.Count = pts.Count();
                    for (int i = 0; i < pts.Count(); i++)
                        IndicsData[t++] = LocalIndexToGlobal((uint)i);
                }
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <param name="pts"></param>
        protected void MatrixManage(List<PointF> pts, int w, int h)
        {
            // Point (row r, column j) is read at index r × w + j. The loops run to pts.Count()
            // rather than to h, so the sizes computed from w and h match the writes only when pts
            // holds exactly w × h points. The flag variable tracks the direction of the current
            // row pair in the GL_TRIANGLE_STRIP case.
            int k = 0, t = 0;
            bool flag = false;
            switch (GL_DrawCode)
            {
                case Core.GL_LINES:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 2;
                        // The grid has h rows of w − 1 horizontal edges and w columns of h − 1
                        // vertical edges, with two indices per edge. For example, w = 3 and h = 2
                        // give 2×2×2 + 3×1×2 = 14 indices.
                        IndicsData.Count = h * (w - 1) * 2 + w * (h - 1) * 2;
                        foreach (PointF p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i < pts.Count(); i += w)
                        {
                            for (int j = 0; j < w; j++)
                            {
                                // Edge to the right neighbour; skipped in the last column.
                                if (j + 1 < w)
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + 1));
                                }
                                // Edge to the point one row down; skipped in the last row.
                                if (i + w < pts.Count())
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w));
                                }
                            }
                        }
                    }
                    else
                    {
                        // The unindexed form writes both ends of every edge; w = 3 and h = 2 give
                        // 7 edges, 14 vertices and 28 floats.
                        Data.Count = (h * (w - 1) * 2 + w * (h - 1) * 2) * 2;
                        for (int i = 0; i < pts.Count(); i += w)
                            for (int j = 0; j < w; j++)
                            {
                                if (j + 1 < w)
                                {
                                    WriteData(ref k, pts[i + j]);
                                    WriteData(ref k, pts[i + j + 1]);
                                }
                                if (i + w < pts.Count())
                                {
                                    WriteData(ref k, pts[i + j]);
                                    WriteData(ref k, pts[i + j + w]);
                                }
                            }
                    }
                    break;
                case Core.GL_TRIANGLES:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 2;
                        // Each of the (w − 1)(h − 1) cells becomes two triangles of three indices.
                        IndicsData.Count = (w - 1) * (h - 1) * 2 * 3;
                        foreach (PointF p in pts)
                            WriteData(ref k, p);
                        // The condition i + w < count stops before the last row, which has no row
                        // below it to form cells with.
                        for (int i = 0; i + w < pts.Count(); i += w)
                            for (int j = 0; j < w - 1; j++)
                            {
                                // a and b are a cell's corners in one row, and c and d are the
                                // corners below them; the cell is split as (a, b, c) and (c, d,
                                // b). With w = 3 the first cell is a 0, b 1, c 3, d 4, giving
                                // triangles 0,1,3 and 3,4,1.
                                uint a = (uint)(i + j), b = (uint)(i + j + 1), c = (uint)(i + j + w), d = (uint)(i + j + w + 1); // a b c d
                                IndicsData[t++] = LocalIndexToGlobal(a);
                                IndicsData[t++] = LocalIndexToGlobal(b);
                                IndicsData[t++] = LocalIndexToGlobal(c);
                                IndicsData[t++] = LocalIndexToGlobal(c);
                                IndicsData[t++] = LocalIndexToGlobal(d);
                                IndicsData[t++] = LocalIndexToGlobal(b);
                            }
                    }
                    else
                    {
                        // The same two triangles per cell, written as full vertices; w = 3 and h =
                        // 2 give 2 cells, 12 vertices and 24 floats.
                        Data.Count = (w - 1) * (h - 1) * 2 * 3 * 2;
                        for (int i = 0; i + w < pts.Count(); i += w)
                            for (int j = 0; j < w - 1; j++)
                            {
                                var a = pts[i + j];
                                var b = pts[i + j + 1];
                                var c = pts[i + j + w];
                                var d = pts[i + j + w + 1];
                                WriteData(ref k, a);
                                WriteData(ref k, b);
                                WriteData(ref k, c);
                                WriteData(ref k, c);
                                WriteData(ref k, d);
                                WriteData(ref k, b);
                            }
                    }
                    break;
                case Core.GL_TRIANGLE_STRIP:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 2;
                        // One snake-shaped strip covers the whole grid. The first row pair takes
                        // 2w vertices and each later pair 2w − 1, so the total is (h − 1)(2(w − 1)
                        // + 1) + 1; w = 3 and h = 3 give 11.
                        IndicsData.Count = (h - 1) * (2 * (w - 1) + 1) + 1;
                        foreach (PointF p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i + w < pts.Count(); i += w)
                        {
                            if (i == 0)
                            {
                                // The first row pair opens with its left column, points 0 and w.
                                IndicsData[t++] = LocalIndexToGlobal(0);
                                IndicsData[t++] = LocalIndexToGlobal((uint)w);
                            }
                            else
                            {
                                // Each later row pair reverses direction, and a single vertex
                                // turns the strip: the lower row's last column when switching to
                                // right-to-left, its first column when switching back. With w = 3
                                // and h = 3 the sequence is 0,3,1,4,2,5 then 8,4,7,3,6, and the
                                // joining triangle 2,5,8 takes one point from each of three rows.
                                flag = !flag;
                                if (flag)
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + w + w - 1));
                                else
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + w));
                            }
                            if (!flag)
                                for (int j = 0; j < w - 1; j++)
                                {
                                    // Left to right: for each column after the first, the upper
                                    // point and then the one below it.
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + 1));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w + 1));
                                }
                            else
                                for (int j = w - 1; j > 0; j--)
                                {
                                    // Right to left over columns w − 2 down to 0, again the upper
                                    // point and then the lower one.
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j - 1));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w - 1));
                                }
                        }
                    }
                    else
                    {
                        // The unindexed strip writes the same vertex sequence directly; w = 3 and
                        // h = 3 give 11 vertices and 22 floats.
                        Data.Count = ((h - 1) * (2 * (w - 1) + 1) + 1) * 2;
                        for (int i = 0; i + w < pts.Count(); i += w)
                        {
                            if (i == 0)
                            {
                                WriteData(ref k, pts[0]);
                                WriteData(ref k, pts[w]);
                            }
                            else
                            {
                                flag = !flag;
                                if (flag)
                                    WriteData(ref k, pts[i + w + w - 1]);
                                else
                                    WriteData(ref k, pts[i + w]);
                            }
                            if (!flag)
                                for (int j = 0; j < w - 1; j++)
                                {
                                    var a = pts[i + j + 1];
                                    var b = pts[i + j + w + 1];
                                    WriteData(ref k, a);
                                    WriteData(ref k, b);
                                }
                            else
                                for (int j = w - 1; j > 0; j--)
                                {
                                    var a = pts[i + j - 1];
                                    var b = pts[i + j + w - 1];
                                    WriteData(ref k, a);
                                    WriteData(ref k, b);
                                }
                        }
                    }
                    break;
                default:
                    // Other draw codes ignore the grid shape and write the points as they are.
                    Data.Count = pts.Count() * 2;
                    foreach (PointF p in pts)
                        WriteData(ref k, p);
                    if (UsedIndicsData)
                    {
                        IndicsData.Count = pts.Count();
                        for (int i = 0; i < pts.Count(); i++)
                            IndicsData[t++] = LocalIndexToGlobal((uint)i);
                    }
                    break;
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        protected void MatrixManage(List<Point3F> pts, int w, int h)
        {
            // Three-float counterpart of the grid writer above. It uses the same traversal, the
            // same index counts and the same strip order; only the Data sizes use × 3.
            int k = 0, t = 0;
            bool flag = false;
            switch (GL_DrawCode)
            {
                case Core.GL_LINES:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 3;
                        IndicsData.Count = h * (w - 1) * 2 + w * (h - 1) * 2;
                        foreach (Point3F p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i < pts.Count(); i += w)
                        {
                            for (int j = 0; j < w; j++)
                            {
                                if (j + 1 < w)
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + 1));
                                }
                                if (i + w < pts.Count())
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w));
                                }
                            }
                        }
                    }
                    else
                    {
                        // w = 3 and h = 2 give 7 edges, 14 vertices and 42 floats.
                        Data.Count = (h * (w - 1) * 2 + w * (h - 1) * 2) * 3;
                        for (int i = 0; i < pts.Count(); i += w)
                            for (int j = 0; j < w; j++)
                            {
                                if (j + 1 < w)
                                {
                                    WriteData(ref k, pts[i + j]);
                                    WriteData(ref k, pts[i + j + 1]);
                                }
                                if (i + w < pts.Count())
                                {
                                    WriteData(ref k, pts[i + j]);
                                    WriteData(ref k, pts[i + j + w]);
                                }
                            }
                    }
                    break;
                case Core.GL_TRIANGLES:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 3;
                        IndicsData.Count = (w - 1) * (h - 1) * 2 * 3;
                        foreach (Point3F p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i + w < pts.Count(); i += w)
                            for (int j = 0; j < w - 1; j++)
                            {
                                // Same corner naming and split as the indexed two-dimensional
                                // case: triangles (a, b, c) and (c, d, b).
                                uint a = (uint)(i + j), b = (uint)(i + j + 1), c = (uint)(i + j + w), d = (uint)(i + j + w + 1); // a b c d
                                IndicsData[t++] = LocalIndexToGlobal(a);
                                IndicsData[t++] = LocalIndexToGlobal(b);
                                IndicsData[t++] = LocalIndexToGlobal(c);
                                IndicsData[t++] = LocalIndexToGlobal(c);
                                IndicsData[t++] = LocalIndexToGlobal(d);
                                IndicsData[t++] = LocalIndexToGlobal(b);
                            }
                    }
                    else
                    {
                        // Here each cell is written as (a, b, c) then (b, d, c); w = 3 and h = 2
                        // give 12 vertices and 36 floats.
                        Data.Count = (w - 1) * (h - 1) * 2 * 3 * 3;
                        for (int i = 0; i + w < pts.Count(); i += w)
                            for (int j = 0; j < w - 1; j++)
                            {
                                var a = pts[i + j];
                                var b = pts[i + j + 1];
                                var c = pts[i + j + w];
                                var d = pts[i + j + w + 1];
                                WriteData(ref k, a);
                                WriteData(ref k, b);
                                WriteData(ref k, c);
                                WriteData(ref k, b);
                                WriteData(ref k, d);
                                WriteData(ref k, c);
                            }
                    }
                    break;
                case Core.GL_TRIANGLE_STRIP:
                    if (UsedIndicsData)
                    {
                        Data.Count = pts.Count() * 3;
                        // Same strip length as in two dimensions, 11 indices for w = 3 and h = 3,
                        // over vertices stored once each.
                        IndicsData.Count = (h - 1) * (2 * (w - 1) + 1) + 1;
                        foreach (var p in pts)
                            WriteData(ref k, p);
                        for (int i = 0; i + w < pts.Count(); i += w)
                        {
                            if (i == 0)
                            {
                                IndicsData[t++] = LocalIndexToGlobal(0);
                                IndicsData[t++] = LocalIndexToGlobal((uint)w);
                            }
                            else
                            {
                                // Same turning rule: the lower row's last column before a
                                // right-to-left pass, and its first column before a left-to-right
                                // one.
                                flag = !flag;
                                if (flag)
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + w + w - 1));
                                else
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + w));
                            }
                            if (!flag)
                                for (int j = 0; j < w - 1; j++)
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + 1));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w + 1));
                                }
                            else
                                for (int j = w - 1; j > 0; j--)
                                {
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j - 1));
                                    IndicsData[t++] = LocalIndexToGlobal((uint)(i + j + w - 1));
                                }
                        }
                    }
                    else
                    {
                        // 11 vertices and 33 floats for w = 3 and h = 3.
                        Data.Count = ((h - 1) * (2 * (w - 1) + 1) + 1) * 3;
                        for (int i = 0; i + w < pts.Count(); i += w)
                        {
                            if (i == 0)
                            {
                                WriteData(ref k, pts[0]);
                                WriteData(ref k, pts[w]);
                            }
                            else
                            {
                                flag = !flag;
                                if (flag)
                                    WriteData(ref k, pts[i + w + w - 1]);
                                else
                                    WriteData(ref k, pts[i + w]);
                            }
                            if (!flag)
                                for (int j = 0; j < w - 1; j++)
                                {
                                    var a = pts[i + j + 1];
                                    var b = pts[i + j + w + 1];
                                    WriteData(ref k, a);
                                    WriteData(ref k, b);
                                }
                            else
                                for (int j = w - 1; j > 0; j--)
                                {
                                    var a = pts[i + j - 1];
                                    var b = pts[i + j + w - 1];
                                    WriteData(ref k, a);
                                    WriteData(ref k, b);
                                }
                        }
                    }
                    break;
                default:
                    // Other draw codes write the points in order, with identity indices if indices
                    // are in use.
                    Data.Count = pts.Count() * 3;
                    foreach (Point3F p in pts)
                        WriteData(ref k, p);
                    if (UsedIndicsData)
                    {
                        IndicsData.Count = pts.Count();
                        for (int i = 0; i < pts.Count(); i++)
                            IndicsData[t++] = LocalIndexToGlobal((uint)i);
                    }
                    break;
            }
        }
    }
}
