/*
 * Represents a 2D line segment with two end points, two links to other segments and an
 * axis-aligned bounding box for the 2D tree interface. The nested CrossCouple finds the point
 * where two segments meet and keeps it together with both segments. Its finder solves a 2×2 linear
 * system for a position along each segment and accepts the crossing only when both positions lie
 * within the segments.
 */
using System;
using System.Linq;
using Draverio.GL.HitTest;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 表示一条线段。
    /// </summary>
    public class GLSegment2D : IGLTreeObject2D
    {
        #region 辅助方法
        public override string ToString()
        {
            return string.Format("{0},{1}", p0, p1);
        }
        #endregion

        #region 类
        /// <summary>
        /// 表示一个线段的交点。
        /// </summary>
        public class CrossCouple
        {
            /// <summary>
            /// 尝试找到两条线段的交点。
            /// </summary>
            /// <param name="seg0">线段0。</param>
            /// <param name="seg1">线段1。</param>
            /// <returns>所构成的交点。</returns>
            public static CrossCouple TryGetCrossCouple(GLSegment2D seg0, GLSegment2D seg1)
            {
                // v0 and v1 are the segment directions; r[0] and r[1] are the fractions along seg0
                // and seg1 measured from their start points.
                PointF p0 = seg0.P0;
                PointF p1 = seg1.P0;
                VectorF v0 = seg0.P1 - seg0.P0;
                VectorF v1 = seg1.P1 - seg1.P0;

                //若两线段相交
                double[] r = new Draverio.Common.Maths.GaussLinear(
                    new double[][] { 
                        new double[] { v0.X, - v1.X, p0.X - p1.X }, 
                        new double[] { v0.Y, - v1.Y, p0.Y - p1.Y } }).Caculate();

                //则r [0],r [1]在[0, 1]之间
                if (r == null || r.Length < 2)
                    return null;
                // The bounds are inclusive, so segments that only touch at an end point still
                // count. A null, short or NaN result is treated as no crossing.
                if (double.IsNaN(r[0]) || r[0] < 0 || r[0] > 1)
                    return null;
                if (double.IsNaN(r[1]) || r[1] < 0 || r[1] > 1)
                    return null;

                //，交点我们求出来为
                PointF p = p0 + v0 * (float)r[0];

                // The couple holds references to both segments, not copies.
                return new CrossCouple()
                {
                    S0 = seg0,
                    S1 = seg1,
                    P = p
                };
            }

            #region 辅助方法
            public override string ToString()
            {
                return string.Format("S0={0},S1={1},P={2}", s0, s1, p);
            }
            #endregion

            #region 属性
            /// <summary>
            /// 获取和设置线段0。
            /// </summary>
            public GLSegment2D S0
            {
                set
                {
                    s0 = value;
                }
                get
                {
                    return s0;
                }
            }
            /// <summary>
            /// 获取和设置线段1。
            /// </summary>
            public GLSegment2D S1
            {
                set
                {
                    s1 = value;
                }
                get
                {
                    return s1;
                }
            }
            /// <summary>
            /// 获取和设置线段所构成的交点。
            /// </summary>
            public PointF P
            {
                set
                {
                    p = value;
                }
                get
                {
                    return p;
                }
            }

            private GLSegment2D s0;
            private GLSegment2D s1;
            private PointF p;
            #endregion


        }
        #endregion

        #region 属性
        /// <summary>
        /// 获取和设置起点。
        /// </summary>
        public PointF P0
        {
            set
            {
                p0 = value;
            }
            get
            {
                return p0;
            }
        }
        /// <summary>
        /// 获取和设置终点。
        /// </summary>
        public PointF P1
        {
            set
            {
                p1 = value;
            }
            get
            {
                return p1;
            }
        }
        /// <summary>
        /// 获取和设置上一项集合。
        /// </summary>
        public GLSegment2D S0
        {
            get
            {
                return s0;
            }
            set
            {
                s0 = value;
            }
        }
        /// <summary>
        /// 获取和设置下一项集合。
        /// </summary>
        public GLSegment2D S1
        {
            get
            {
                return s1;
            }
            set
            {
                s1 = value;
            }
        }
        /// <summary>
        /// 获取包围盒。
        /// </summary>
        public RectF Boundary
        {
            // Width and height are never negative because min and max are taken per axis. A
            // horizontal or vertical segment gives a zero height or width.
            get
            {
                float x0 = Math.Min(p0.X, p1.X);
                float x1 = Math.Max(p0.X, p1.X);
                float y0 = Math.Min(p0.Y, p1.Y);
                float y1 = Math.Max(p0.Y, p1.Y);
                return new RectF(x0, y0, x1 - x0, y1 - y0);
            }
        }

        private PointF p0;
        private PointF p1;
        private GLSegment2D s0;
        private GLSegment2D s1;
        #endregion


    }
}
