/*
 * Holds a NURBS curve's control points, knot values and optional weights, and turns them into a
 * sampled point sequence. UpdateData copies these lists into a DXFSpline2 with automatic knots and
 * fitting turned off, builds it, and passes the resulting points to SequenceManage between
 * IvUpdating and IvUpdated. Whether weights are used depends on whether the weight list exists,
 * which the constructor decides. Clone and Load copy the lists so that copies never share them
 * with their source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Draverio.Common.DXF;
using Draverio.Common.Exceptions;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// NURBSの図形情報
    /// </summary>
    public class GLNURBPoints : GLDispersePoints
    {
        /// <summary>
        /// The properties expose these lists directly, so callers fill them in place before calling
        /// UpdateData.
        /// </summary>
        private List<PointF> controlpoints;
        private List<float> knots;
        /// <summary>
        /// Null means the curve is unweighted; UpdateData and Clone both test for null to decide
        /// this.
        /// </summary>
        private List<float> weights;
        private int iteration;
        private int iteration_di;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_iteration"></param>
        /// <param name="_iteration_di"></param>
        /// <param name="_useweights"></param>
        public GLNURBPoints(
            int _iteration, int _iteration_di, bool _useweights)
        {
            this.controlpoints = new List<PointF>();
            this.knots = new List<float>();
            // When _useweights is false, weights stays null and the Weights property returns null.
            if (_useweights) this.weights = new List<float>();
            this.iteration = _iteration;
            this.iteration_di = _iteration_di;
        }

        /// <summary>
        /// コントロールポイント
        /// </summary>
        public IList<PointF> ControlPoints
        {
            get { return this.controlpoints; }
        }

        /// <summary>
        /// ノット
        /// </summary>
        public IList<float> Knots
        {
            get { return this.knots; }
        }

        /// <summary>
        /// ウェイト
        /// </summary>
        public IList<float> Weights
        {
            get { return this.weights; }
        }

        /// <summary>
        /// 反復回数
        /// </summary>
        public int Iteration
        {
            get { return this.iteration; }
            set { this.iteration = value; }
        }

        /// <summary>
        /// 1点間反復回数
        /// </summary>
        public int Iteration_DI
        {
            get { return this.iteration_di; }
            set { this.iteration_di = value; }
        }

        /// <summary>
        /// 図形を更新する
        /// </summary>
        public override void UpdateData()
        {
            // A frozen shape returns before any update notification or rebuild.
            if (this.IsFrozen) return;
            this.IvUpdating();
            
            // スプラインを作成する
            var spline = new DXFSpline2("SPLINE", null);
            spline.Accuracy = this.Accuracy;
            spline.Iteration = this.iteration;
            spline.Iteration_DI = this.iteration_di;
            spline.IsCenterwardParametilize = false;
            spline.IsFit = false;
            // The count is taken from the same list that fills Controls, so the two always agree.
            spline.ControlNum = this.controlpoints.Count;
            spline.Controls.Clear();
            spline.Controls.AddRange(
                this.controlpoints.Select((_p) => (Point)_p));
            // With automatic knots off, the spline uses only the knot values supplied here.
            spline.IsAutoKnot = false;
            spline.Knots.Clear();
            spline.Knots.AddRange(
                this.knots.Select((f) => (double)f));
            // Weighting is off by default and switched on only when a weight list exists.
            spline.IsUsedWeight = false;
            spline.Weights.Clear();
            if (this.weights != null)
            {
                spline.IsUsedWeight = true;
                spline.Weights.AddRange(
                    this.weights.Select((f) => (double)f));
            }

            // 図形を得て設定する
            spline.BuildPoints();
            var points = new List<PointF>();
            points.AddRange(
                spline.Points.Select((_p) => (PointF)_p));
            // The built spline points are converted to PointF and passed on, and IvUpdated runs
            // only after that.
            this.SequenceManage(points);
            this.IvUpdated();
        }

        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns></returns>
        public override GLPoints Clone()
        {
            // The weight flag comes from whether this shape has a weight list, so the clone starts
            // weighted exactly when the source is.
            var clone = new GLNURBPoints(
                this.iteration, 
                this.iteration_di, 
                this.weights != null);
            clone.Load(this);
            return clone;
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="_that"></param>
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            // For a source that is not a GLNURBPoints, only the base state is copied and this
            // shape's NURBS data is left as it was.
            if (!(_that is GLNURBPoints)) return;
            var _nurs = (GLNURBPoints)_that;
            // ToList makes separate copies, and the null-conditional keeps an absent weight list
            // null.
            this.controlpoints = _nurs.controlpoints.ToList();
            this.knots = _nurs.knots.ToList();
            this.weights = _nurs.weights?.ToList();
            this.iteration = _nurs.iteration;
            this.iteration_di = _nurs.iteration_di;
        }
    }
}
