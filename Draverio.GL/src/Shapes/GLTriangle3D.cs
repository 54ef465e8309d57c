/*
 * Represents a 3D triangle with three vertices, the neighbouring triangle across each edge, an ID
 * and an axis-aligned bounding box, and works out where two triangles cross.
 * CrossCouple.TryGetCrossCouple first cuts each edge of tri1 against tri0's plane. It then clips a
 * segment between two of those plane points against tri0's sides, giving a segment P0–P1 whose
 * Flag records which edges of each triangle bound it. The flags use one pairing throughout: side
 * P1–P2 is edge 0, P2–P0 is edge 1 and P0–P1 is edge 2. That pairing is how GL3DModelAlgorithem's
 * walk picks the neighbour E0, E1 or E2 to step into.
 */
using System;
using System.Linq;
using Draverio.GL.HitTest;
using Draverio.GL.HitTest._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 表示一个三角形。
    /// </summary>
    public class GLTriangle3D : IGLTreeObject3D
    {

        #region 对象
        /// <summary>
        /// 表示一个三角形交点对。
        /// </summary>
        public class CrossCouple
        {

            #region 枚举
            /// <summary>
            /// The values are bits, combined with | and tested with &amp;. The T0 bits (1, 2, 4)
            /// and T1 bits (16, 32, 64) never overlap, so one value can name edges of both
            /// triangles.
            /// </summary>
            public enum Flags
            {
                /// <summary>
                /// 无。
                /// </summary>
                None = 0,

                /// <summary>
                /// 参与了三角形0的边0的计算。
                /// </summary>
                T0_E0 = 1,
                /// <summary>
                /// 参与了三角形0的边1的计算。
                /// </summary>
                T0_E1 = 2,
                /// <summary>
                /// 参与了三角形0的边2的计算。
                /// </summary>
                T0_E2 = 4,

                /// <summary>
                /// 参与了三角形1的边0的计算。
                /// </summary>
                T1_E0 = 16,
                /// <summary>
                /// 参与了三角形1的边1的计算。
                /// </summary>
                T1_E1 = 32,
                /// <summary>
                /// 参与了三角形1的边2的计算。
                /// </summary>
                T1_E2 = 64,
            }
            #endregion

            #region 辅助函数
            /// <summary>
            /// 尝试获取两个三角形的交叉对。
            /// </summary>
            /// <param name="tri0">三角形0。</param>
            /// <param name="tri1">三角形1。</param>
            /// <returns>交叉对。</returns>
            public static CrossCouple TryGetCrossCouple(GLTriangle3D tri0, GLTriangle3D tri1)
            {
                bool p0_included = false;
                bool p1_included = false;
                bool p2_included = false;
                // p0 comes from tri1's side P0–P1 (edge 2), p1 from P1–P2 (edge 0) and p2 from
                // P2–P0 (edge 1); the flags passed below follow this pairing.
                Point3F? p0 = TryGetCross(tri0, tri1.P0, tri1.P1, out p0_included);
                Point3F? p1 = TryGetCross(tri0, tri1.P1, tri1.P2, out p1_included);
                Point3F? p2 = TryGetCross(tri0, tri1.P2, tri1.P0, out p2_included);

                CrossCouple cp;
                // Pairs are tried in the order (p0,p1), (p1,p2), (p2,p0), and the first pair that
                // yields a couple is returned. Example: if the plane meets only tri1's sides P0–P1
                // and P1–P2, only this first branch can run.
                if (p0.HasValue && p1.HasValue)
                    if((cp = TryGetCrossCouple(
                        tri0, tri1, 
                        p0.Value, p0_included, Flags.T1_E2, 
                        p1.Value, p1_included, Flags.T1_E0)) != null)
                    return cp;
                if (p1.HasValue && p2.HasValue)
                    if((cp = TryGetCrossCouple(
                        tri0, tri1, 
                        p1.Value, p1_included, Flags.T1_E0, 
                        p2.Value, p2_included, Flags.T1_E1)) != null)
                    return cp;
                if (p2.HasValue && p0.HasValue)
                    if((cp = TryGetCrossCouple(
                        tri0, tri1, 
                        p2.Value, p2_included, Flags.T1_E1, 
                        p0.Value, p0_included, Flags.T1_E2)) != null)
                    return cp;


                return null;
            }
            /// <summary>
            /// Clips the segment p0–p1, which lies in tri0's plane, against tri0. r0, r1 and r2 are
            /// its crossings with tri0's sides P0–P1, P1–P2 and P2–P0. Two side crossings make the
            /// couple run between them with only T0 flags. Otherwise an end point flagged as
            /// included is needed, and a single side crossing is joined to it.
            /// </summary>
            protected static CrossCouple TryGetCrossCouple(
                GLTriangle3D tri0, GLTriangle3D tri1, 
                Point3F p0, bool p0_included, Flags p0_flag,
                Point3F p1, bool p1_included, Flags p1_flag)
            {
                var r0 = TryGetCross(tri0.P0, tri0.P1, p0, p1);
                var r1 = TryGetCross(tri0.P1, tri0.P2, p0, p1);
                var r2 = TryGetCross(tri0.P2, tri0.P0, p0, p1);
                if(r0.HasValue && r1.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = r0.Value, P1 = r1.Value,
                        Flag = Flags.T0_E0 | Flags.T0_E2,
                    };
                if(r1.HasValue && r2.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = r1.Value, P1 = r2.Value,
                        Flag = Flags.T0_E0 | Flags.T0_E1,
                    };
                if(r2.HasValue && r0.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = r2.Value, P1 = r0.Value,
                        Flag = Flags.T0_E1 | Flags.T0_E2,
                    };

                // From here on at most one side of tri0 is crossed, so with neither end point
                // included no couple is made.
                if(!p0_included && !p1_included)
                    return null;

                // When both ends are included, p0 is used. Example: p0 included with crossing r0
                // gives P0 = r0, P1 = p0 and Flag = T0_E2 | p0_flag. With only p1 included, it
                // gives P0 = p1, P1 = r0 and Flag = T0_E2 | p1_flag.
                if(r0.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = 
                            (p0_included ? 
                            r0.Value : 
                            p1),
                        P1 = 
                            (p0_included ? 
                            p0 : 
                            r0.Value),
                        Flag = Flags.T0_E2 | (p0_included ? p0_flag : p1_flag),
                    };
                if(r1.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = 
                            (p0_included ? 
                            r1.Value : 
                            p1),
                        P1 = 
                            (p0_included ? 
                            p0 : 
                            r1.Value),
                        Flag = Flags.T0_E0 | (p0_included ? p0_flag : p1_flag),
                    };
                if(r2.HasValue)
                    return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = 
                            (p0_included ? 
                            r2.Value : 
                            p1),
                        P1 = 
                            (p0_included ? 
                            p0 : 
                            r2.Value),
                        Flag = Flags.T0_E1 | (p0_included ? p0_flag : p1_flag),
                    };

                // No side of tri0 was crossed but an end point is included, so the couple is p0–p1
                // itself and its Flag names only tri1's edges.
                return new CrossCouple()
                    {
                        T0 = tri0, T1 = tri1,
                        P0 = p0, P1 = p1,
                        Flag = p0_flag | p1_flag,
                        
                    };
            }
            /// <summary>
            /// 求得三角形所在平面与线段的交点。
            /// </summary>
            /// <param name="tri0">三角形0。</param>
            /// <param name="p0">线段起点。</param>
            /// <param name="p1">线段终点。</param>
            /// <param name="included">返回交点是否在三角形的平行四边形范围内。</param>
            /// <returns>交点。</returns>
            protected static Point3F? TryGetCross(GLTriangle3D tri0, Point3F p0, Point3F p1, out bool included)
            {
                //确定目标平面

                included = false;

                // v0 and v1 span the plane from tri0.P0, and v2 runs along the segment. r[0] and
                // r[1] are positions along v0 and v1, and r[2] is the fraction along the segment;
                // only r[2] decides whether a point is returned.
                Vector3F v0 = tri0.P1 - tri0.P0;
                Vector3F v1 = tri0.P2 - tri0.P0;
                Vector3F v2 = p1 - p0;
                //求线段与平面的交点参数
                double[] r = new Draverio.Common.Maths.GaussLinear(
                    new double[][] { 
                        new double[] { v0.X, v1.X, -v2.X, tri0.P0.X - p0.X }, 
                        new double[] { v0.Y, v1.Y, -v2.Y, tri0.P0.Y - p0.Y }, 
                        new double[] { v0.Z, v1.Z, -v2.Z, tri0.P0.Z - p0.Z }, }).Caculate();

                //若线段和平面不交
                if (double.IsNaN(r[2]) || r[2] < 0 || r[2] > 1)
                    return null;

                // Example: r[0] = 0.3 and r[1] = 0.2 set included, while r[0] = 1.2 clears it. In
                // both cases the point is still returned.
                included = !(double.IsNaN(r[0]) || double.IsNaN(r[1]) || 
                    r[0] < 0 || r[0] > 1 || r[1] < 0 || r[1] > 1);

                // Example: r[2] = 0.25 on a segment from (0,0,0) to (0,0,4) gives (0,0,1).
                Point3F p = p0 + (p1 - p0) * (float)r[2];

                return p;
            }
            /// <summary>
            /// Intersects segment t0–t1 with segment p0–p1. The first test rejects p0 and p1 lying
            /// on the same side of line t0–t1, where both cross products point the same way. The
            /// second test does the same for t0 and t1 against line p0–p1. A dot product of exactly
            /// zero, such as an end point touching the other line, is accepted.
            /// </summary>
            protected static Point3F? TryGetCross(Point3F t0, Point3F t1, Point3F p0, Point3F p1)
            {
                Vector3F vtp0 = Vector3F.CrossProduct(t1 - t0, p0 - t0);
                Vector3F vtp1 = Vector3F.CrossProduct(t1 - t0, p1 - t0);
                Vector3F vpt0 = Vector3F.CrossProduct(p1 - p0, t0 - p0);
                Vector3F vpt1 = Vector3F.CrossProduct(p1 - p0, t1 - p0);
                if (Vector3F.DotProduct(vtp0, vtp1) > 0)
                    return null;
                if (Vector3F.DotProduct(vpt0, vpt1) > 0)
                    return null;
                // len0 and len1 are each point's distance from line t0–t1 times |t1 − t0|, so the
                // crossing splits p0–p1 in the ratio len0 : len1. Example: t0 (0,0,0), t1 (2,0,0),
                // p0 (1,1,0) and p1 (1,−3,0) give len0 = 2 and len1 = 6, so the point is (1,1,0) +
                // (0,−4,0)·2/8 = (1,0,0).
                float len0 = vtp0.Length;
                float len1 = vtp1.Length;
                // A sum that MathUtil.IsZero accepts means both ends sit on line t0–t1, where no
                // single crossing exists. Returning null here also avoids dividing by zero.
                if (MathUtil.IsZero(len0 + len1))
                    return null;
                return p0 + (p1 - p0) * len0 / (len0 + len1);
            }
            #endregion

            #region 属性
            /// <summary>
            /// 获取相交边的组合。
            /// </summary>
            public Flags Flag
            {
                get
                {
                    return flag;
                }
                set
                {
                    flag = value;
                }
            }
            /// <summary>
            /// 获取三角形0。
            /// </summary>
            public GLTriangle3D T0
            {
                get
                {
                    return t0;
                }
                set
                {
                    t0 = value;
                }
            }
            /// <summary>
            /// 获取三角形1。
            /// </summary>
            public GLTriangle3D T1
            {
                get
                {
                    return t1;
                }
                set
                {
                    t1 = value;
                }
            }
            /// <summary>
            /// 获取边0交点。
            /// </summary>
            public Point3F P0
            {
                get
                {
                    return p0;
                }
                set
                {
                    p0 = value;
                }
            }
            /// <summary>
            /// 获取边1交点。
            /// </summary>
            public Point3F P1
            {
                get
                {
                    return p1;
                }
                set
                {
                    p1 = value;
                }
            }

            private Flags flag;
            private GLTriangle3D t0;
            private GLTriangle3D t1;
            private Point3F p0;
            private Point3F p1;
            #endregion
        }
        #endregion

        #region 属性

        /// <summary>
        /// 获取和设置ID。
        /// </summary>
        public uint ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        /// <summary>
        /// 获取和设置点0。
        /// </summary>
        public Point3F P0
        {
            get
            {
                return p0;
            }
            set
            {
                p0 = value;
            }
        }
        /// <summary>
        /// 获取和设置点1。
        /// </summary>
        public Point3F P1
        {
            get
            {
                return p1;
            }
            set
            {
                p1 = value;
            }
        }
        /// <summary>
        /// 获取和设置点2。
        /// </summary>
        public Point3F P2
        {
            get
            {
                return p2;
            }
            set
            {
                p2 = value;
            }
        }
        /// <summary>
        /// 获取和设置边0相邻的三角形。
        /// </summary>
        public GLTriangle3D E0
        {
            get
            {
                return e0;
            }
            set
            {
                e0 = value;
            }
        }
        /// <summary>
        /// 获取和设置边1相邻的三角形。
        /// </summary>
        public GLTriangle3D E1
        {
            get
            {
                return e1;
            }
            set
            {
                e1 = value;
            }
        }
        /// <summary>
        /// 获取和设置边2相邻的三角形。
        /// </summary>
        public GLTriangle3D E2
        {
            get
            {
                return e2;
            }
            set
            {
                e2 = value;
            }
        }
        /// <summary>
        /// Axis-aligned box around the three vertices; each extent is max minus min per axis, so it
        /// is never negative.
        /// </summary>
        public Rect3F Boundary
        {
            get
            {
                float x0 = Math.Min(Math.Min(p0.X, p1.X), p2.X);
                float x1 = Math.Max(Math.Max(p0.X, p1.X), p2.X);
                float y0 = Math.Min(Math.Min(p0.Y, p1.Y), p2.Y);
                float y1 = Math.Max(Math.Max(p0.Y, p1.Y), p2.Y);
                float z0 = Math.Min(Math.Min(p0.Z, p1.Z), p2.Z);
                float z1 = Math.Max(Math.Max(p0.Z, p1.Z), p2.Z);
                return new Rect3F(x0, y0, z0, x1 - x0, y1 - y0, z1 - z0);
            }
        }

        /// <summary>
        /// GL3DModelAlgorithem.Cut sets this to the triangle's index in its model's list, and it
        /// fills one 32-bit half of a pair key there.
        /// </summary>
        private uint id;
        private Point3F p0;
        private Point3F p1;
        private Point3F p2;
        /// <summary>
        /// Neighbour across side P1–P2 (edge 0 in the flag pairing); e1 lies across P2–P0 and e2
        /// across P0–P1. A null link ends a cave walk on that side.
        /// </summary>
        private GLTriangle3D e0;
        private GLTriangle3D e1;
        private GLTriangle3D e2;
        #endregion


    }
}
