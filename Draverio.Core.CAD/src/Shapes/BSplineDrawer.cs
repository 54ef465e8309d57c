/*
 * Turns an ICADBSpline into the control points and knot vector of a cubic B-spline stored in a
 * GLNURBPoints. When the spline is set to fit its points, Draw drops near-duplicate points and
 * builds knots from chord lengths. It then solves a linear system for control points so the curve
 * passes through the given points, and adds the first and last fit points as end control points.
 * Otherwise the points are used as control points, padded to at least four, with knots built from
 * segment lengths. In every branch the knot vector begins with four 0s, ends with four 1s and is
 * four entries longer than the control point list. GetKnots runs Draw on a scratch GLNURBPoints to
 * read those knots back.
 */
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// Holds no fields; each call works only on its arguments.
    /// </summary>
    public class BSplineDrawer
    {
        /// <summary>
        /// ctls is replaced step by step until it holds the final control points, and knots always
        /// ends with ctls.Count + 4 entries. The ControlPoints and Knots lists of points are
        /// cleared, so anything they held before the call is lost.
        /// </summary>
        public void Draw(ICADBSpline spline, GLNURBPoints points)
        {
            List<PointF> ctls = spline.ControlPoints.ToList();
            float[] knots = null;

            // In fit mode the given points are points the curve must go through, not control
            // points, so new control points are solved for below.
            if (spline.FitToControlPoints)
            {
                // 首先，去掉距离过近的控制点。
                List<PointF> ctls2 = new List<PointF>();
                PointF ctl0 = ctls.FirstOrDefault();

                RectF rect = RectF.Empty;
                foreach (PointF ctl1 in ctls)
                    rect.Union(ctl1);

                // Points closer than 1e-5 of the larger side of the box built by Union count as
                // duplicates; for a 200 × 50 box, lenMin is 0.002.
                double lenMin = Math.Max(rect.Width, rect.Height) * 0.00001;

                ctls2.Add(ctl0);
                for (int i = 1; i < ctls.Count; i++)
                {
                    PointF ctl1 = ctls[i];
                    // Each point is measured against the last point kept, not the one before it in
                    // the input, so a run of tiny steps is thinned until its total distance
                    // reaches lenMin; the first point is always kept.
                    VectorF line = ctl1 - ctl0;
                    if (line.Length >= lenMin)
                    {
                        ctls2.Add(ctl1);
                        ctl0 = ctl1;
                    }
                }
                ctls = ctls2;

                // 保证至少有两个控制点。
                while (ctls.Count < 2)
                    ctls.Add(ctls.LastOrDefault());

                // Layout for n points: four 0s, then running lengths at knots[4..n+2], then 1s up
                // to knots[n+5]; the n + 6 knots match the n + 2 control points built below.
                knots = new float[ctls.Count + 6];
                float len = 0;
                for (int i = 0; i < ctls.Count - 1; i++)
                {
                    VectorF d = ctls[i + 1] - ctls[i];
                    float len2 = d.Length;
                    // Knots are spaced by each segment's full length; only the centripetal mode
                    // uses the square root of it.
                    if (spline.Flag == Enum_CADBSplineFlag.CenterwardParametilize)
                        len2 = (float)Math.Sqrt(len2);

                    len += len2;
                    knots[i + 4] = len;
                }

                // Dividing by the total makes the last running length 1. Example: n = 3 with
                // segments of length 3 and 1 gives 0, 0, 0, 0, 0.75, 1, 1, 1, 1; in the
                // centripetal mode the lengths become √3 and 1, so the inner knot is about 0.634.
                for (int i = 4; i <= ctls.Count + 2; i++)
                    knots[i] /= len;

                knots[ctls.Count + 2] = 1;
                knots[ctls.Count + 3] = 1;
                knots[ctls.Count + 4] = 1;
                knots[ctls.Count + 5] = 1;

                // With two points nothing is solved and the result is a single Bézier segment,
                // whose inner points default to 1/3 and 2/3 along the chord. A non-zero
                // StartDirection or EndDirection replaces that offset from its end point, so the
                // vector's length sets how far the control point lies from that end.
                if (ctls.Count == 2)
                {
                    PointF point0, point3;
                    VectorF point1, point2;

                    point0 = ctls.FirstOrDefault();
                    point3 = ctls.LastOrDefault();
                    point1 = (point3 - point0) / 3;
                    point2 = point1;

                    if (spline.StartDirection.X != 0 || spline.StartDirection.Y != 0)
                        point1 = spline.StartDirection;

                    if (spline.EndDirection.X != 0 || spline.EndDirection.Y != 0)
                        point2 = spline.EndDirection;

                    ctls = new List<PointF>();
                    ctls.Add(point0);
                    ctls.Add(point0 + point1);
                    ctls.Add(point3 - point2);
                    ctls.Add(point3);
                }
                else
                {
                    // For n ≥ 3, the n unknown inner control points come from an n × n system mtx1
                    // · X = mtx2, with one row per fit point; mtx2 holds x in column 0 and y in
                    // column 1.
                    float eta_start = 0.5f;
                    float eta_end = 0.5f;
                    double[,] mtx1 = null;
                    double[,] mtx2 = null;
                    float lambda2_tm1_t = 0;
                    float lambda2_t_tp1 = 0;
                    float lambda2_tp1_tp2 = 0;
                    float lambda3_tm1_t = 0;
                    float lambda3_tm2_tm1 = 0;
                    float lambda3_t_tp1 = 0;
                    float lambda3_tp1_tp2 = 0;
                    float sum_t_tp1 = 0;
                    float sum_tp1_tp2 = 0;
                    float sum_tp2_tp3 = 0;
                    float sum_tm1_t = 0;
                    float sum_tm2_tm1 = 0;
                    VectorF d;
                    mtx1 = new double[ctls.Count, ctls.Count];
                    mtx2 = new double[ctls.Count, 2];
                    // Row 0 is the start condition. A given StartDirection pins the first unknown
                    // to ctls[0] + StartDirection, as in the two-point case; otherwise the row is
                    // built from eta_start and the knot spans in knots[3..6].
                    if (spline.StartDirection.X != 0 || spline.StartDirection.Y != 0)
                    {
                        mtx1[0, 0] = 1;
                        d = (VectorF)ctls[0] + spline.StartDirection;
                    }
                    else
                    {
                        lambda2_t_tp1 = knots[4] - knots[3];
                        lambda2_tp1_tp2 = knots[5] - knots[4];
                        lambda2_tm1_t = knots[6] - knots[5];
                        sum_tp1_tp2 = lambda2_t_tp1 + lambda2_tp1_tp2;
                        sum_t_tp1 = sum_tp1_tp2 + lambda2_tm1_t;
                        // Example: n = 3 with knots 0, 0, 0, 0, 0.75, 1, 1, 1, 1 gives the row
                        // 1.0625, −0.375, 0.5625, and the right side is (ctls[0] + 1.5 · ctls[1])
                        // / 2.
                        mtx1[0, 0] = (2 + eta_start) / (1 + 2 * eta_start)
                            - lambda2_t_tp1 * lambda2_tp1_tp2 / (sum_tp1_tp2 * sum_tp1_tp2);
                        mtx1[0, 1] = lambda2_t_tp1 / sum_tp1_tp2 *
                            (lambda2_tp1_tp2 / sum_tp1_tp2 - lambda2_t_tp1 / sum_t_tp1);
                        mtx1[0, 2] = lambda2_t_tp1 * lambda2_t_tp1 / (sum_tp1_tp2 * sum_t_tp1);
                        d = 1 / (1 + 2 * eta_start) *
                            ((VectorF)ctls[0] + (1 + eta_start) * (VectorF)ctls[1]);
                    }
                    mtx2[0, 0] = d.X;
                    mtx2[0, 1] = d.Y;

                    // The last row mirrors row 0: a given EndDirection pins the last unknown to
                    // the final point minus EndDirection.
                    if (spline.EndDirection.X != 0 || spline.EndDirection.Y != 0)
                    {
                        mtx1[ctls.Count - 1, ctls.Count - 3] = 0;
                        mtx1[ctls.Count - 1, ctls.Count - 2] = 0;
                        mtx1[ctls.Count - 1, ctls.Count - 1] = 1;
                        d = (VectorF)(ctls.LastOrDefault()) - spline.EndDirection;
                    }
                    else
                    {
                        lambda3_tm2_tm1 = knots[ctls.Count] - knots[ctls.Count - 1];
                        lambda3_tm1_t = knots[ctls.Count + 1] - knots[ctls.Count];
                        lambda3_t_tp1 = knots[ctls.Count + 2] - knots[ctls.Count + 1];
                        sum_t_tp1 = lambda3_tm1_t + lambda3_t_tp1;
                        sum_tp1_tp2 = sum_t_tp1 + lambda3_tm2_tm1;
                        mtx1[ctls.Count - 1, ctls.Count - 3] = -lambda3_t_tp1 * lambda3_t_tp1 / (sum_tp1_tp2 * sum_t_tp1);
                        mtx1[ctls.Count - 1, ctls.Count - 2] = lambda3_t_tp1 / sum_t_tp1
                            * (lambda3_t_tp1 / sum_tp1_tp2 - lambda3_tm1_t / sum_t_tp1);
                        mtx1[ctls.Count - 1, ctls.Count - 1] = lambda3_tm1_t * lambda3_t_tp1 /
                            (sum_t_tp1 * sum_t_tp1) - (2 + eta_end) / (1 + 2 * eta_end);
                        d = -1 / (1 + 2 * eta_end) *
                            ((1 + eta_end) * (VectorF)ctls[ctls.Count - 2]
                            + (VectorF)ctls[ctls.Count - 1]);
                    }
                    mtx2[ctls.Count - 1, 0] = d.X;
                    mtx2[ctls.Count - 1, 1] = d.Y;

                    // Rows 1 to n − 2 each ask the curve to pass through ctls[i − 1], with
                    // coefficients on three neighbouring unknowns taken from the spans in
                    // knots[i..i+4]. The right side is the point times sum_tp2_tp3 instead of
                    // dividing the coefficients by it. Example: knots 0, 0, 0, 0, 0.75, 1, 1, 1, 1
                    // with i = 2 give 0.0625, 0.375 and 0.5625, which sum to sum_tp2_tp3 = 1.
                    for (int i = 2; i < ctls.Count; i++)
                    {
                        lambda3_tm2_tm1 = (float)(knots[i + 1] - knots[i]);
                        lambda3_tm1_t = (float)(knots[i + 2] - knots[i + 1]);
                        lambda3_t_tp1 = (float)(knots[i + 3] - knots[i + 2]);
                        lambda3_tp1_tp2 = (float)(knots[i + 4] - knots[i + 3]);
                        sum_tp1_tp2 = lambda3_t_tp1 + lambda3_tp1_tp2;
                        sum_t_tp1 = sum_tp1_tp2 + lambda3_tm1_t;
                        sum_tp2_tp3 = lambda3_tm1_t + lambda3_t_tp1;
                        sum_tm1_t = lambda3_tm2_tm1 + lambda3_tm1_t;
                        sum_tm2_tm1 = sum_tm1_t + lambda3_t_tp1;
                        mtx1[i - 1, i - 2] = lambda3_t_tp1 * lambda3_t_tp1 / sum_tm2_tm1;
                        mtx1[i - 1, i - 1] = lambda3_t_tp1 * sum_tm1_t / sum_tm2_tm1
                            + lambda3_tm1_t * sum_tp1_tp2 / sum_t_tp1;
                        mtx1[i - 1, i] = lambda3_tm1_t * lambda3_tm1_t / sum_t_tp1;
                        d = (VectorF)ctls[i - 1] * sum_tp2_tp3;
                        mtx2[i - 1, 0] = d.X;
                        mtx2[i - 1, 1] = d.Y;
                    }

                    MatrixMxN mtx_A = new MatrixMxN(mtx1);
                    MatrixMxN mtx_B = new MatrixMxN(mtx2);

                    MatrixMxN mtx_A_I = MatrixMxN.Inverse(mtx_A);
                    // Row i of the product holds the x and y of the solved control point for row i
                    // of the system.
                    MatrixMxN mtx_result = mtx_A_I * mtx_B;

                    // The final order is ctls[0], the n solved points, then the last fit point: n
                    // + 2 control points for the n + 6 knots.
                    List<PointF> newControlPoints = new List<PointF>();
                    newControlPoints.Add(ctls.FirstOrDefault());
                    for (int i = 0; i < ctls.Count; i++)
                        newControlPoints.Add(new PointF((float)mtx_result[i, 0], (float)mtx_result[i, 1]));
                    newControlPoints.Add(ctls.LastOrDefault());
                    ctls = newControlPoints;
                }
            }
            else
            {
                // Here the points are used as control points as given; a single point is doubled
                // so the padding below has two ends to work from.
                while (ctls.Count < 2)
                    ctls.Add(ctls.LastOrDefault());

                // 如果只有两个控制点，先添加两个控制点，使得 CV 数量达到 4。
                if (ctls.Count == 2)
                {
                    // The second Insert at index 1 pushes the first one right, giving ctls[0],
                    // ctls[0] + d, ctls[1] − d, ctls[1].
                    VectorF d = (ctls[1] - ctls[0]) / 3;
                    ctls.Insert(1, ctls[1] - d);
                    ctls.Insert(1, ctls[0] + d);
                }
                // 如果有三个控制点，那么将中间那个拆成两个控制点。
                else if (ctls.Count == 3)
                {
                    // The middle point is replaced by two points, each 2/3 of the way from an end
                    // toward it, which is the cubic form of the quadratic curve through these
                    // three points. After RemoveAt, ctls[1] is the last point, and the second
                    // Insert lands before the first.
                    VectorF d0 = (ctls[1] - ctls[0]) / 3;
                    VectorF d1 = (ctls[1] - ctls[2]) / 3;
                    ctls.RemoveAt(1);
                    ctls.Insert(1, ctls[1] + d1 * 2);
                    ctls.Insert(1, ctls[0] + d0 * 2);
                }

                // 线的段数，也就是控制曲线的线段数，等于控制点数量 - 1。
                int lineCnt = ctls.Count - 1;

                // 最后需要的节点，到线的起始、末尾共加了4个。
                knots = new float[lineCnt + 5];

                // 长度 = 线的段数.
                float[] lens = new float[lineCnt];

                // 计算 lens
                for (int i = 0; i < lineCnt; i++)
                    // lens[i] = 当前线段的长度.
                    lens[i] = (ctls[i + 1] - ctls[i]).Length;

                // 计算总长度.
                float lensSum = 0;
                // 这个计算结果刚好能从 4 开始到 lineCnt + 1 结束. 
                for (int i = 4; i <= lineCnt + 1; i++)
                {
                    // i - 3 到 i - 1，正是三个线段的三个长度.
                    for (int j = i - 3; j <= i - 1; j++)
                        lensSum += lens[j - 1];
                    // lensSum is never reset, so each knot is a running total of the three-segment
                    // sums so far. Example: segment lengths 1, 2, 3, 4 give knots[4] = 6 and
                    // knots[5] = 15, which become 0, 0, 0, 0, 0.4, 1, 1, 1, 1 after dividing and
                    // padding.
                    knots[i] = lensSum;
                }

                // 归一化.
                for (int i = 4; i <= lineCnt; i++)
                    knots[i] /= lensSum;

                // 起始的节点有 4 个 0，最后结束的节点有 4 个 1.
                knots[lineCnt + 1] = 1;
                knots[lineCnt + 2] = 1;
                knots[lineCnt + 3] = 1;
                knots[lineCnt + 4] = 1;
            }

            // IsFrozen is held true only while both lists are cleared and refilled, then restored
            // to its earlier value, and UpdateData runs once after that.
            bool isFrozen = points.IsFrozen;
            points.IsFrozen = true;
            points.Iteration = 3;
            points.Iteration_DI = 0;

            points.ControlPoints.Clear();
            points.Knots.Clear();

            foreach (Common.Maths.Geometries.PointF pt in ctls)
                points.ControlPoints.Add(new PointF(pt.X, pt.Y));

            foreach (float knot in knots)
                points.Knots.Add(knot);

            points.IsFrozen = isFrozen;
            points.UpdateData();
        }

        /// <summary>
        /// The knot vector that Draw gives this spline (four 0s, the normalized running lengths,
        /// four 1s).
        /// </summary>
        public IList<float> GetKnots(ICADBSpline spline)
        {
            // Draw runs against a GLNURBPoints made only for this call, so no caller's object is
            // touched, and ToList returns a copy of its knots.
            GLNURBPoints points = new GLNURBPoints(3, 0, false);
            Draw(spline, points);
            return points.Knots.ToList();
        }
    }
}
