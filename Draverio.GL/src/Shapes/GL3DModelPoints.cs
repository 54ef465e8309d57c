/*
 * Holds a 3D mesh as a list of triangles carrying their vertices and links to neighbouring
 * triangles, and turns it into vertex data, optionally indexed, for drawing. Load deep-copies
 * another mesh's triangles and rewires their neighbour links between the copies, and Clone is
 * built on Load. UpdateData writes either edges (three per triangle) or whole triangles, with or
 * without shared vertices. For the indexed forms, AllocPointIndics numbers the distinct points and
 * IndicedPointsToList lays them out by number. The minus operator hands both meshes to
 * GL3DModelAlgorithem.Cut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.GL.HitTest._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 表示用离散点集构成的3D模型。
    /// </summary>
    public class GL3DModelPoints : GLDispersePoints
    {

        #region 属性
        /// <summary>
        /// 获取构成模型的所有三角形。
        /// </summary>
        public IList<GLTriangle3D> Triangles
        {
            get
            {
                return triangles;
            }
        }

        private List<GLTriangle3D> triangles = new List<GLTriangle3D>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数。
        /// </summary>
        public GL3DModelPoints()
        {
            Dimension = 3;
        }
        #endregion

        #region 拷贝
        public override GLPoints Clone()
        {
            GL3DModelPoints pts = new GL3DModelPoints();
            // Load rebuilds the triangle list, so the clone gets its own triangle objects.
            pts.Load(this);
            return pts;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GL3DModelPoints))
                return;
            GL3DModelPoints that = (GL3DModelPoints)_that;

            #region 构建
            // Maps each source triangle to its copy. GLTriangle3D does not override Equals, so
            // keys compare by reference, and a triangle listed twice makes Add throw.
            Dictionary<GLTriangle3D, GLTriangle3D> conv = new Dictionary<GLTriangle3D, GLTriangle3D>();
            foreach (var tri in that.triangles)
            {
                // This first pass copies only the vertices, because a neighbour's copy may not
                // exist yet.
                GLTriangle3D tri0 = new GLTriangle3D();
                tri0.P0 = tri.P0;
                tri0.P1 = tri.P1;
                tri0.P2 = tri.P2;
                conv.Add(tri, tri0);
            }
            // Points each copy's E0–E2 at the copies of the source neighbours. A neighbour missing
            // from that.triangles has no entry in conv, so the lookup throws KeyNotFoundException.
            // IDs are not copied.
            foreach (var tri in that.triangles)
            {
                var tri0 = conv[tri];
                var e0 = null as GLTriangle3D;
                var e1 = null as GLTriangle3D;
                var e2 = null as GLTriangle3D;
                if (tri.E0 != null)
                    e0 = conv[tri.E0];
                if (tri.E1 != null)
                    e1 = conv[tri.E1];
                if (tri.E2 != null)
                    e2 = conv[tri.E2];
                tri0.E0 = e0;
                tri0.E1 = e1;
                tri0.E2 = e2;
            }
            // Replaces the list object rather than filling it, so an IList taken earlier from
            // Triangles still holds the old triangles.
            this.triangles = conv.Values.ToList();

            #endregion

        }
        #endregion

        #region 数据生成
        /// <summary>
        /// 刷新数据。
        /// </summary>
        public override void UpdateData()
        {
            // When IsFrozen is set, the buffers are left as they are.
            if (IsFrozen)
                return;

            // i is the running write position that WriteData advances by reference, shared by
            // every write in one pass.
            int i = 0;
            // Only GL_LINES and GL_TRIANGLES are handled; any other draw code leaves data and
            // indicsdata untouched.
            switch (GL_DrawCode)
            {
                case OpenGL.GL_LINES:
                    if (UsedIndicsData)
                    {
                        #region 带索引的线段

                        // Each distinct point is written once, and every triangle adds six indices
                        // for the pairs P0–P1, P1–P2 and P2–P0. Example: two triangles sharing an
                        // edge have 4 distinct points, so data.Count is 12 and indicsdata.Count is
                        // 12.
                        var pointindics = AllocPointIndics();
                        var pointlist = IndicedPointsToList(pointindics);
                        data.Count = pointlist.Count() * 3;
                        indicsdata.Count = triangles.Count() * 6;
                        foreach (var pt in pointlist)
                        {
                            WriteData(ref i, pt);
                        }
                        for (int j = 0; j < triangles.Count(); j++)
                        {
                            var tri = triangles[j];
                            indicsdata[j * 6] = LocalIndexToGlobal((uint)pointindics[tri.P0]);
                            indicsdata[j * 6 + 1] = LocalIndexToGlobal((uint)pointindics[tri.P1]);
                            indicsdata[j * 6 + 2] = LocalIndexToGlobal((uint)pointindics[tri.P1]);
                            indicsdata[j * 6 + 3] = LocalIndexToGlobal((uint)pointindics[tri.P2]);
                            indicsdata[j * 6 + 4] = LocalIndexToGlobal((uint)pointindics[tri.P2]);
                            indicsdata[j * 6 + 5] = LocalIndexToGlobal((uint)pointindics[tri.P0]);
                        }
                        // This break leaves the case, so the unindexed path below runs only when
                        // UsedIndicsData is false.
                        break;

                        #endregion
                    }
                    // Without indices every edge repeats its end points, so a triangle takes 6
                    // vertices, or 18 values. An edge shared by two triangles is written twice.
                    data.Count = triangles.Count() * 6 * 3; // [triangle][tri. or tri]
                    foreach (var tri in triangles)
                    {
                        WriteData(ref i, tri.P0);
                        WriteData(ref i, tri.P1);
                        WriteData(ref i, tri.P1);
                        WriteData(ref i, tri.P2);
                        WriteData(ref i, tri.P2);
                        WriteData(ref i, tri.P0);
                    }
                    break;
                case OpenGL.GL_TRIANGLES:
                    if (UsedIndicsData)
                    {
                        #region 带索引的三角形

                        // Uses the same point numbering as the edge case but three indices per
                        // triangle. With the two triangles above, 4 points give data.Count 12 and
                        // indicsdata.Count 6.
                        var pointindics = AllocPointIndics();
                        var pointlist = IndicedPointsToList(pointindics);
                        data.Count = pointlist.Count() * 3;
                        indicsdata.Count = triangles.Count() * 3;
                        foreach (var pt in pointlist)
                        {
                            WriteData(ref i, pt);
                        }
                        for (int j = 0; j < triangles.Count(); j++)
                        {
                            var tri = triangles[j];
                            indicsdata[j * 3] = LocalIndexToGlobal((uint)pointindics[tri.P0]);
                            indicsdata[j * 3 + 1] = LocalIndexToGlobal((uint)pointindics[tri.P1]);
                            indicsdata[j * 3 + 2] = LocalIndexToGlobal((uint)pointindics[tri.P2]);
                        }
                        break;

                        #endregion
                    }
                    // Each triangle writes P0, P1 and P2 in order, 9 values per triangle.
                    data.Count = triangles.Count() * 3 * 3; // [triangle][tri.1, tri.2, tri.3]
                    foreach (var tri in triangles)
                    {
                        WriteData(ref i, tri.P0);
                        WriteData(ref i, tri.P1);
                        WriteData(ref i, tri.P2);
                    }
                    break;
            }
        }
        #endregion

        #region 辅助
        /// <summary>
        /// Numbers points in first-seen order, walking triangles in list order and P0, P1, P2
        /// within each. Points that are equal as dictionary keys share one number, so the numbers
        /// run densely from 0 to count − 1.
        /// </summary>
        protected IDictionary<Point3F, int> AllocPointIndics()
        {
            Dictionary<Point3F, int> indics = new Dictionary<Point3F, int>();
            foreach (var tri in triangles)
            {
                AllocPointIndex(indics, tri.P0);
                AllocPointIndex(indics, tri.P1);
                AllocPointIndex(indics, tri.P2);
            }
            return indics;
        }
        /// <summary>
        /// Inverts the map by padding the list with default points until the index fits, then
        /// setting that slot. This works in any enumeration order, and with AllocPointIndics' dense
        /// numbering no padded slot stays default.
        /// </summary>
        protected IList<Point3F> IndicedPointsToList(IDictionary<Point3F, int> indics)
        {
            List<Point3F> pointlist = new List<Point3F>();
            foreach (var v in indics)
            {
                while (v.Value >= pointlist.Count())
                    pointlist.Add(default(Point3F));
                pointlist[v.Value] = v.Key;
            }
            return pointlist;
        }
        protected void AllocPointIndex(IDictionary<Point3F, int> indics, Point3F p)
        {
            if (indics.ContainsKey(p))
                return;
            // The new index is the current count, which keeps the numbering dense.
            indics.Add(p, indics.Count());
        }
        #endregion

        #region 运算
        /// <summary>
        /// pts1 must not be null, since Cut reads its triangles. Cut also renumbers the IDs of both
        /// operands' triangles.
        /// </summary>
        public static GL3DModelPoints operator - (GL3DModelPoints pts0, GL3DModelPoints pts1)
        {
            return new GL3DModelAlgorithem(pts0, pts1).Cut();
        }
        #endregion
    }
}
