/*
 * Samples a B-spline curve, weighted when weights are kept, or one of its derivative curves, into
 * a list of points. Callers fill the control point, knot and optional weight lists through the
 * exposed properties. UpdateData then derives control points for the chosen derivative order and
 * evaluates the basis functions at evenly spaced parameters from 0 to 1. It hands the resulting
 * points to the base class through SequenceManage. Clone and Load copy all of this state into new
 * lists.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 表示非均匀有理B样条值列的类。
    /// </summary>
    public class GLNURBPoints : GLDispersePoints
    {
        private List<PointF> controlpoints; // 顶点
        private List<float> knots; // 节点向量的节值
        private List<float> weights; // 控制点的权重
        /// <summary>
        /// Degree of the curve. Together with the knot count it fixes how many control points are
        /// read: knots.Count - iteration - 1.
        /// </summary>
        private int iteration;
        /// <summary>
        /// Derivative order. 0 samples the curve itself, and higher values sample that derivative,
        /// whose degree is iteration minus this value.
        /// </summary>
        private int iteration_di;

        /// <summary>
        /// 初始化该类的新实例。
        /// </summary>
        /// <param name="_iteration">
        /// B样条曲线的阶数。
        /// </param>
        /// <param name="_iteration_di">
        /// 曲线细化过程的阶数。
        /// </param>
        /// <param name="_useweights">
        /// 是否权重法。
        /// </param>
        public GLNURBPoints(int _iteration, int _iteration_di, bool _useweights)
        {
            controlpoints = new List<PointF>();
            knots = new List<float>();
            // Weights stay null unless requested. Every weight use checks for null, and the
            // Weights property then returns null.
            if (_useweights) weights = new List<float>();
            iteration = _iteration;
            iteration_di = _iteration_di;
        }

        /// <summary>
        /// 控制点的值。
        /// </summary>
        public IList<PointF> ControlPoints
        {
            get
            {
                return controlpoints;
            }
        }

        /// <summary>
        /// 节点向量的节值集。
        /// </summary>
        public IList<float> Knots
        {
            get
            {
                return knots;
            }
        }

        /// <summary>
        /// 控制点的权重集。
        /// </summary>
        public IList<float> Weights
        {
            get
            {
                return weights;
            }
        }

        /// <summary>
        /// B样条曲线的阶数。
        /// </summary>
        public int Iteration
        {
            get { return iteration; }
            set { iteration = value; }
        }

        /// <summary>
        /// 曲线细化过程的阶数。
        /// </summary>
        public int Iteration_DI
        {
            get { return iteration_di; }
            set { iteration_di = value; }
        }

        /// <summary>
        /// 更新点值列。
        /// </summary>
        public override void UpdateData()
        {
            // A frozen instance keeps its current points. IvUpdating and IvUpdated bracket the
            // recomputation.
            if (IsFrozen) return;
            IvUpdating();
            int i, j;
            VectorF[,] p = new VectorF[iteration_di + 1, knots.Count() + 1];
            // Row i holds the control points of the i-th derivative, with indices starting at i.
            // Row 0 copies the control points, and each later row takes scaled differences of the
            // row above, so only the last row is used below. For example, degree 2 with 6 knots
            // reads control points 0 to 2 into row 0.
            for (i = 0; i <= iteration_di; i++)
            {
                for (j = i; j < knots.Count() - iteration - 1 + i; j++)
                {
                    if (i == 0)
                        p[i, j] = (VectorF)controlpoints[j];
                    else
                        p[i, j] = (iteration - i + 1) * (p[i - 1, j] - p[i - 1, j - 1]) / (knots[j + iteration + 1 - i] - knots[j]);
                }
            }
            List<PointF> points = new List<PointF>();
            // g is the knot span holding t. It starts at the degree and only moves forward, which
            // works because t rises through the loop. g_c is the degree of the curve being
            // sampled.
            int g = iteration, g_c = iteration - iteration_di;
            double[,] B = new double[g_c + 1, knots.Count() + 1];
            // Takes Accuracy + 1 samples at t = i / Accuracy, so the knots are expected to cover 0
            // to 1. For Accuracy 4, t runs 0, 0.25, 0.5, 0.75, 1.
            for (i = 0; i <= Accuracy; i++)
            {
                var t = (double)i / Accuracy;

                // 求插值权重。
                while (g + 1 < knots.Count() && knots[g + 1] < t) g++;
                for (j = 0; j <= g_c; j++)
                {
                    // Cox–de Boor recursion over the g_c + 1 basis functions that can be non-zero
                    // in span g. Degree 0 marks spans containing t, closed at both ends. A
                    // zero-length span contributes 0 instead of dividing by zero.
                    for (int k = g - g_c; k <= g; k++)
                    {
                        if (j == 0)
                            B[j, k] = t >= knots[k] && t <= knots[k + 1] ? 1 : 0;
                        else
                        {
                            var num1 = t - knots[k];
                            var num2 = knots[k + j] - knots[k];
                            var num3 = knots[k + j + 1] - t;
                            var num4 = knots[k + j + 1] - knots[k + 1];
                            var fromL = MathUtil.IsZero(num2) ? 0 : num1 / num2;
                            var fromR = MathUtil.IsZero(num4) ? 0 : num3 / num4;
                            B[j, k] = B[j - 1, k] * fromL + B[j - 1, k + 1] * fromR;
                        }
                    }
                }

                // 计算点值。
                double x = 0, y = 0, sum = 0;
                for (j = g - g_c; j <= g; j++)
                {
                    var w = B[g_c, j];
                    // An index beyond the end of the weight list keeps the plain basis value, as
                    // if its weight were 1.
                    if (weights != null && j < weights.Count()) w *= weights[j];
                    x += p[iteration_di, j].X * w;
                    y += p[iteration_di, j].Y * w;
                    sum += w;
                }
                // Dividing by the total weight normalises the rational sum. A zero total is left
                // undivided so that no division by zero occurs.
                if (!MathUtil.IsZero(sum))
                {
                    x /= sum;
                    y /= sum;
                }

                points.Add(new PointF((float)x, (float)y));
            }

            SequenceManage(points);
            IvUpdated();
        }

        public override GLPoints Clone()
        {
            // The copy gets the same degree, derivative order and weight mode, and then Load
            // overwrites its lists.
            var r = new GLNURBPoints(iteration, iteration_di, weights != null);
            r.Load(this);
            return r;
        }

        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            // From other point types, only the base state is copied.
            if (!(_that is GLNURBPoints)) return;
            var that = (GLNURBPoints)_that;
            // ToList builds new lists, so later edits to either object's lists leave the other
            // unchanged.
            controlpoints = that.controlpoints.ToList();
            knots = that.knots.ToList();
            weights = that.weights == null ? null : that.weights.ToList();
            iteration = that.iteration;
            iteration_di = that.iteration_di;
        }
    }
}
