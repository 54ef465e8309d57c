/*
 * Models a DXF spline: it reads control points, fit points, knots, weights and degree from the
 * parent's reader, derives the control points and knots to evaluate, and samples Accuracy + 1
 * points along the curve into Points. The constructor runs ReadProperties, which calls BuildPoints
 * once parsing stops, and then adds the spline to the parent's graph as an edge. BuildPoints fills
 * temp_DI and temp_BV, runs Func over evenly spaced parameters and clears them again, so Func
 * yields a real point only during that loop.
 */
namespace Draverio.Common.DXF
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using Draverio.UDVs.Interfaces;

    /// <summary> DXFスプライン2 </summary>
    public class DXFSpline2 : DXFEntity
    {
        #region Fields

        /// <summary> コントロールリスト </summary>
        public List<Point> Controls = new List<Point>();

        /// <summary> コントロールリスト 構築点用 </summary>
        public List<Point> ControlsOfBuildPoints = new List<Point>();

        /// <summary> イニシャルポイント </summary>
        public Point P0;

        /// <summary> ターミナルポイント </summary>
        public Point P1;

        /// <summary> フィットリスト </summary>
        public List<Point> Fits = new List<Point>();

        /// <summary> ノットリスト </summary>
        public List<double> Knots = new List<double>();

        /// <summary> ウェイトリスト </summary>
        public List<double> Weights = new List<double>();

        /// <summary> 構築点の集合 </summary>
        public List<Point> Points = new List<Point>();

        /// <summary> フィットポイントで定義されているか </summary>
        public bool IsFit = false;

        /// <summary> ノットの列を自動で算出したもの </summary>
        public bool IsAutoKnot = true;

        /// <summary> ウェイトを使用しているか </summary>
        public bool IsUsedWeight = false;

        /// <summary> 重心ほど間隔を密に取ることを適用するか </summary>
        public bool IsCenterwardParametilize = false;

        /// <summary> 曲線計算可能か </summary>
        public bool IsSensitive = false;

        /// <summary> コントロールポイント  </summary>
        public int ControlNum = 3;

        /// <summary> 反復数 </summary>
        public int Iteration = 3;

        /// <summary>
        /// Subtracted from Iteration in Func and BuildPoints, and also the row of temp_DI that Func
        /// reads. It is left at 0, so Func evaluates with degree Iteration directly on the control
        /// points.
        /// </summary>
        public int Iteration_DI = 0;

        /// <summary> 描画線分の分割数(精度) </summary>
        public int Accuracy = 64;

        /// <summary>
        /// Point table built by BuildPoints; row 0 holds Controls padded by repeating the last one.
        /// It is non-null only while BuildPoints samples the curve.
        /// </summary>
        private Point[,] temp_DI;

        /// <summary>
        /// Scratch table of basis values, one row per level from 0 to Iteration - Iteration_DI,
        /// overwritten by every Func call during sampling.
        /// </summary>
        private double[,] temp_BV;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Flags are reset before ReadProperties runs, so the parsed group codes can then switch
        /// IsAutoKnot off and IsUsedWeight on.
        /// </summary>
        public DXFSpline2(string name, DXFModel parent)
            : base(parent)
        {
            this.Type = EntityType.Spline;
            this.IsFit = false;
            this.IsAutoKnot = true;
            this.IsUsedWeight = false;
            this.IsCenterwardParametilize = false;
            this.IsSensitive = false;
            this.Iteration = 3;
            this.Iteration_DI = 0;
            this.Accuracy = 64;
            this.ControlNum = 3;

            this.Name = name;
            this.Type = EntityType.Spline;

            // ReadProperties reads pairs until it meets group code 0, so it must start where this
            // entity's data begins; on return the reader holds that code 0 pair.
            this.ReadProperties();

            // The edge is created after the points are built, since DXFEdge takes its ends from P0
            // and P1 set in BuildPoints.
            parent?.Graph?.AddEdge(new DXFEdge(this));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Collects coordinates into separate x and y lists and pairs them afterwards, because each
        /// coordinate of a point arrives as its own group-code pair.
        /// </summary>
        public override void ReadProperties()
        {
            if (this.Parent == null)
            {
                return;
            }

            List<double> xs_f = new List<double>();
            List<double> ys_f = new List<double>();

            List<double> xs = new List<double>();
            List<double> ys = new List<double>();

            // The loop ends on the first group code 0, which in DXF starts the next entity or
            // section; that pair stays in CurrentCode and CurrentValue for the caller.
            while (true)
            {
                this.Parent.Reader.MoveNext();
                if (this.Parent.Reader.CurrentCode == 0)
                {
                    break;
                }

                switch (this.Parent.Reader.CurrentCode)
                {
                    // In the DXF SPLINE layout, codes 10/20 are control point coordinates and
                    // 11/21 are fit point coordinates. Values are parsed with the invariant
                    // culture, so a dot is the decimal separator.
                    case 10:
                        xs_f.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        break;

                    case 20:
                        ys_f.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        break;

                    case 11:
                        xs.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        break;

                    case 21:
                        ys.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        break;

                    // A single explicit knot turns automatic knots off, and a single weight turns
                    // weighting on.
                    case 40:
                        this.Knots.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        this.IsAutoKnot = false;
                        break;

                    case 41:
                        this.Weights.Add(Convert.ToDouble(this.Parent.Reader.CurrentValue, CultureInfo.InvariantCulture));
                        this.IsUsedWeight = true;
                        break;

                    // Group code 71 is the spline degree in DXF; Iteration then drives the knot
                    // span search and the number of basis levels in Func.
                    case 71:
                        this.Iteration = Convert.ToInt32(this.Parent.Reader.CurrentValue);
                        break;
                }
            }

            // Control points are used whenever any code 10 was read, and fit points only when none
            // were. Unequal x and y counts are cut to the shorter list; for example, three x
            // values and two y values give two points.
            if (xs_f.Count() > 0)
            {
                // コントロールポイントで定義されている場合
                this.IsFit = false;
                this.Controls.Clear();
                for (int i = 0; i < xs_f.Count(); i++)
                {
                    if (i >= ys_f.Count())
                    {
                        break;
                    }

                    Controls.Add(new Point(xs_f[i], ys_f[i]));
                }
            }
            else
            {
                // フィットポイントのみの場合
                this.IsFit = true;
                this.Fits.Clear();
                for (int i = 0; i < xs.Count(); i++)
                {
                    if (i >= ys.Count())
                    {
                        break;
                    }

                    Fits.Add(new Point(xs[i], ys[i]));
                }
            }

            // Rescales the knots so the first becomes 0 and the last 1, taking the list as already
            // ascending. For example, 0, 0, 0, 0, 2, 4, 4, 4, 4 becomes 0, 0, 0, 0, 0.5, 1, 1, 1,
            // 1, the same range Func samples t over.
            if (!IsAutoKnot && Knots.Count() > 1)
            {
                var min = Knots.FirstOrDefault();
                var max = Knots.LastOrDefault();

                //ノットを正規化(AutoKnot対策)
                for (int i = 0; i < Knots.Count(); i++)
                {
                    Knots[i] = (Knots[i] - min) / (max - min);
                }
            }

            IsSensitive = true;
            this.BuildPoints();
        }

        /// <summary>
        /// パラメータtにおけるスプライン曲線上の点を算出<br />
        /// BuildPointsメソッドから呼び出される
        /// </summary>
        /// <param name="t">パラメータt(0.0 ~ 1.0)</param>
        /// <returns></returns>
        public Point Func(double t)
        {
            // ii is the number of basis levels above order 0; with Iteration_DI at 0 it equals the
            // degree.
            var ii = Iteration - Iteration_DI;
            var DI = temp_DI;
            var BV = temp_BV;

            double sx = 0;
            double sy = 0;
            double sw = 0;

            // Outside BuildPoints both tables are null, and the result is the origin.
            if (DI == null)
            {
                return new Point();
            }
            else if (BV == null)
            {
                return new Point();
            }

            // Finds the knot span: starting at index Iteration, ki stops at the first index whose
            // next knot is at least t. With degree 3 and knots 0, 0, 0, 0, 0.5, 1, 1, 1, 1, t =
            // 0.3 gives ki = 3 and t = 0.7 gives ki = 4.
            int ki = Iteration;
            while (ki + 1 < Knots.Count())
            {
                if (Knots[ki + 1] >= t)
                {
                    break;
                }

                ki++;
            }

            // Pads with 1.0 so Knots[ki + ii + 1], the highest index read below, exists; the added
            // knots stay in Knots after the call.
            while (Knots.Count() <= ii + ki + 1)
            {
                Knots.Add(1.0);
            }

            for (int i = 0; i <= ii; i++)
            {
                // The whole row is zeroed because the next level reads BV[i - 1, j + 1], and j + 1
                // can fall just past the range ki - ii to ki.
                for (int j = 0; j <= Knots.Count(); j++)
                {
                    BV[i, j] = 0;
                }

                for (int j = ki - ii; j <= ki; j++)
                {
                    if (i == 0)
                    {
                        // The order-0 basis is 1 where t lies in the knot interval with both ends
                        // included; at the last knot only the lower bound is tested.
                        if (j + 1 >= Knots.Count())
                        {
                            BV[i, j] = t >= Knots[j] ? 1 : 0;
                        }
                        else
                        {
                            BV[i, j] = t >= Knots[j] && t <= Knots[j + 1] ? 1 : 0;
                        }
                    }
                    else
                    {
                        // Cox–de Boor step: each level blends two lower-level values by ratios of
                        // knot distances, and a zero-width span (denominator under 1e-10)
                        // contributes 0 instead of dividing by zero.
                        double k1 = t - Knots[j];
                        double k2 = Knots[j + i] - Knots[j];
                        double k3 = Knots[j + i + 1] - t;
                        double k4 = Knots[j + i + 1] - Knots[j + 1];

                        double k1_per_k2 = Math.Abs(k2) < 0.0000000001 ? 0 : k1 / k2;
                        double k3_per_k4 = Math.Abs(k4) < 0.0000000001 ? 0 : k3 / k4;

                        BV[i, j] = BV[i - 1, j] * k1_per_k2 + BV[i - 1, j + 1] * k3_per_k4;
                    }
                }
            }

            // Sums control points weighted by the top-level basis values, multiplied by Weights[j]
            // when weights were read; an index beyond the weight list keeps its plain basis value.
            for (int j = ki - ii; j <= ki; j++)
            {
                double w = BV[ii, j];
                if (IsUsedWeight)
                {
                    if (j < Weights.Count())
                    {
                        w *= Weights[j];
                    }
                }
                sx += DI[Iteration_DI, j].X * w;
                sy += DI[Iteration_DI, j].Y * w;
                sw += w;
            }

            // Dividing by the total weight gives a rational combination; if the total is below
            // 1e-4, the raw sums are returned unscaled.
            if (Math.Abs(sw) >= 0.0001)
            {
                sx = sx / sw;
                sy = sy / sw;
            }

            return new Point(sx, sy);
        }

        /// <summary>
        /// Turns Controls or Fits into the control points and knots actually evaluated, builds the
        /// lookup tables and samples the curve. Controls is copied first so a control-point spline
        /// gets its own list back at the end.
        /// </summary>
        public void BuildPoints()
        {
            var ii = Iteration - Iteration_DI;
            Point[,] DI = null;
            double[,] BV = null;
            List<Point> tmp_ctrls = new List<Point>();
            tmp_ctrls.AddRange(this.Controls);

            // フィットはコントロール生成
            if (IsFit)
            {
                if (Fits.Count() == 0)
                {
                    return;
                }

                // P0 and P1 are the ends DXFEdge uses; for fit points they are the first and last
                // fit.
                P0 = Fits.FirstOrDefault();
                P1 = Fits.LastOrDefault();

                var pre = Fits[0];
                var r = Rect.Empty;

                for (int i = 0; i < Fits.Count(); i++)
                {
                    if (i == 0)
                    {
                        r = new Rect(Fits[i], new Size(0, 0));
                    }
                    else
                    {
                        r.Union(Fits[i]);
                    }
                }

                // The tolerance is 1e-5 times the larger side of the fits' bounding box; for
                // example, a 200 by 50 box gives 0.002. Points closer than that to the last kept
                // point are dropped, so repeated fits do not create zero-length chords.
                var tolerance = Math.Max(r.Width, r.Height) * 0.00001;
                Controls.Clear();

                Controls.Add(pre);
                for (int i = 1; i < Fits.Count(); i++)
                {
                    var now = Fits[i];
                    var v = now - pre;
                    if (v.Length >= tolerance)
                    {
                        Controls.Add(now);
                        pre = now;
                    }
                }

                // At least two points are guaranteed, by duplicating the only one if all the
                // others were dropped.
                while (Controls.Count() < 2)
                {
                    Controls.Add(Controls.LastOrDefault());
                }

                // Automatic knots are four zeros, then the cumulative chord length at each kept
                // point scaled to 0..1, then five 1.0 values, giving f + 8 entries for f points.
                // Square-root lengths give centripetal parameterization. For example, chords 3 and
                // 1 give 0, 0, 0, 0, 0.75, 1, 1, 1, 1, 1, 1.
                if (IsAutoKnot)
                {
                    Knots.Clear();
                    Knots.Add(0);
                    Knots.Add(0);
                    Knots.Add(0);
                    Knots.Add(0);

                    double d = 0.0;
                    for (int i = 0; i < Controls.Count() - 1; i++)
                    {
                        var v = Controls[i + 1] - Controls[i];
                        var l = v.Length;

                        if (IsCenterwardParametilize)
                        {
                            // 重心ほど間隔を密に取ることの適用
                            l = Math.Sqrt(l);
                        }

                        d += l;
                        Knots.Add(d);
                    }

                    // The last entry equals d and is skipped here, because the next line sets it
                    // to exactly 1.0.
                    for (int i = 4; i < Knots.Count() - 1; i++)
                    {
                        Knots[i] /= d;
                    }

                    Knots[Knots.Count - 1] = 1.0;

                    Knots.Add(1.0);
                    Knots.Add(1.0);
                    Knots.Add(1.0);
                    Knots.Add(1.0);
                    Knots.Add(1.0);
                }

                var f = Controls.Count();
                // Two points give a straight cubic Bezier with inner controls one third and two
                // thirds of the way along.
                if (f == 2)
                {
                    var p0 = Controls[0];
                    var p1 = Controls[1];
                    var d = (p1 - p0) / 3;
                    var di = d;
                    Controls.Clear();
                    Controls.Add(p0);
                    Controls.Add(p0 + d);
                    Controls.Add(p1 - di);
                    Controls.Add(p1);
                }
                else
                {
                    double q0 = 0.5; double q1 = 0.5;

                    double[][] A = new double[f][];
                    double[][] D = new double[f][];
                    double[][] I = new double[f][];
                    double[][] S = new double[f][];

                    double x = 0;
                    double x1 = 0;
                    double x2 = 0;
                    double x3 = 0;
                    double x21 = 0;
                    double x32 = 0;
                    double x43 = 0;
                    double x41 = 0;
                    double x12 = 0;
                    double u4 = 0;
                    double u5 = 0;
                    double u6 = 0;

                    for (int i = 0; i < f; i++)
                    {
                        A[i] = new double[f];
                        D[i] = new double[2];
                        I[i] = new double[f];
                        S[i] = new double[2];
                        D[i][0] = D[i][1] = 0;
                        S[i][0] = S[i][1] = 0;
                        for (int j = 0; j < f; j++)
                        {
                            A[i][j] = 0;
                            I[i][j] = i == j ? 1 : 0;
                        }
                    }

                    {
                        // The first row uses the three knot spans after the four leading zeros;
                        // with q0 = 0.5 its right-hand side is (C0 + 1.5·C1) / 2.
                        x = Knots[4] - Knots[3];
                        x1 = Knots[5] - Knots[4];
                        x2 = Knots[6] - Knots[5];

                        x21 = x + x1;
                        x32 = x21 + x2;

                        u4 = (2 + q0) / (1 + 2 * q0) - ((x) * (x1) / (x21 * x21));
                        u5 = (x) / (x21) * ((x1) / (x21) - (x) / (x32));
                        u6 = (x) * (x) / (x21 * x32);

                        var p = (Point)(1.0 / (1 + 2 * q0) * (Vector)(Controls[0] + (1 + q0) * (Vector)Controls[1]));
                        A[0][0] = u4;
                        A[0][1] = u5;
                        A[0][2] = u6;
                        D[0][0] = p.X;
                        D[0][1] = p.Y;
                    }

                    {
                        // The last row mirrors the first using spans from Knots[f - 1] to Knots[f
                        // + 2], with right-hand side −(1.5·C[f-2] + C[f-1]) / 2.
                        x = Knots[f] - Knots[f - 1];
                        x1 = Knots[f + 1] - Knots[f];
                        x2 = Knots[f + 2] - Knots[f + 1];

                        x21 = x1 + x2;
                        x32 = x21 + x;

                        u4 = -((x2) * (x2) / (x21 * x32));
                        u5 = (x2) / (x21) * ((x2) / (x32) - (x1) / (x21));
                        u6 = (x1 * x2) / (x21 * x21) - (2 + q1) / (1 + 2 * q1);

                        var p = (Point)(-1.0 / (1 + 2 * q1) * (Vector)((1 + q1) * (Vector)(Controls[f - 2]) + Controls[f - 1]));
                        A[f - 1][f - 3] = u4;
                        A[f - 1][f - 2] = u5;
                        A[f - 1][f - 1] = u6;
                        D[f - 1][0] = p.X;
                        D[f - 1][1] = p.Y;
                    }

                    // Fills interior rows 1 to f - 2. Row i - 1 gets three neighbouring
                    // coefficients from four consecutive spans starting at Knots[i], and its
                    // right-hand side is point i - 1 scaled by the middle spans x1 + x2.
                    for (int i = 2; i < f; i++)
                    {
                        x = Knots[i + 1] - Knots[i];
                        x1 = Knots[i + 2] - Knots[i + 1];
                        x2 = Knots[i + 3] - Knots[i + 2];
                        x3 = Knots[i + 4] - Knots[i + 3];

                        x43 = x2 + x3;
                        x41 = x43 + x1;
                        x12 = x1 + x2;
                        x21 = x + x1;
                        x32 = x21 + x2;

                        u4 = (x2) * (x2) / (x32);
                        u5 = (x2) * (x21) / (x32) + x1 * x43 / x41;
                        u6 = (x1) * (x1) / (x41);

                        var p = (Point)((Vector)Controls[i - 1] * (x12));
                        A[i - 1][i - 2] = u4;
                        A[i - 1][i - 1] = u5;
                        A[i - 1][i] = u6;
                        D[i - 1][0] = p.X;
                        D[i - 1][1] = p.Y;
                    }

                    for (int i = 0; i < f; i++)
                    {
                        if (A[i][i] == 0)
                        {
                            double[] tmp = null;
                            for (int k = i + 1; k < f; k++)
                            {
                                if (A[k][i] != 0)
                                {
                                    tmp = A[i];
                                    A[i] = A[k];
                                    A[k] = tmp;
                                    tmp = I[i];
                                    I[i] = I[k];
                                    I[k] = tmp;
                                    break;
                                }
                            }
                        }
                        if (A[i][i] != 0)
                        {
                            for (int k = i + 1; k < f; k++)
                            {
                                var ratio = A[k][i] / A[i][i];
                                for (int j = 0; j < f; j++)
                                {
                                    A[k][j] -= A[i][j] * ratio;
                                    I[k][j] -= I[i][j] * ratio;
                                }
                            }
                        }
                    }

                    // The backward pass scales each pivot row to 1 and clears its column above,
                    // finishing the reduction of A.
                    for (int i = f - 1; i >= 0; i--)
                    {
                        if (A[i][i] != 0)
                        {
                            var ic = A[i][i];
                            for (int j = 0; j < f; j++)
                            {
                                A[i][j] /= ic;
                                I[i][j] /= ic;
                            }
                        }
                        if (A[i][i] != 0)
                        {
                            for (int k = 0; k < i; k++)
                            {
                                var ratio = A[k][i] / A[i][i];
                                for (int j = 0; j < f; j++)
                                {
                                    A[k][j] -= A[i][j] * ratio;
                                    I[k][j] -= I[i][j] * ratio;
                                }
                            }
                        }
                    }

                    // After the swap A names the inverse, and S = inverse × D gives the x and y of
                    // the solved control points.
                    var tmpD = A;
                    A = I;
                    I = tmpD;

                    for (int i = 0; i < f; i++)
                    {
                        for (int k = 0; k < f; k++)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                S[i][j] += A[i][k] * D[k][j];
                            }
                        }
                    }

                    // The final list is the first point, the f solved points and the last point, f
                    // + 2 entries in all.
                    var tctrl1 = Controls.FirstOrDefault();
                    var tctrl2 = Controls.LastOrDefault();
                    Controls.Clear();
                    Controls.Add(tctrl1);
                    for (int i = 0; i < f; i++)
                    {
                        Controls.Add(new Point(S[i][0], S[i][1]));
                    }
                    Controls.Add(tctrl2);
                }
            }
            else
            {
                // In the control-point case the ends are the first and last control; an empty list
                // gives (0, 0) for both.
                P0 = Controls.FirstOrDefault();
                P1 = Controls.LastOrDefault();

                // A missing second control is filled with P1, so at least two exist.
                while (Controls.Count() < 2)
                {
                    Controls.Add(P1);
                }

                if (IsAutoKnot)
                {
                    // With automatic knots, two controls become a straight cubic Bezier with inner
                    // points at thirds. Three controls, read as a quadratic Bezier, are raised to
                    // cubic by replacing the middle one with points two thirds of the way from
                    // each end toward it; for example, (0,0), (3,3), (6,0) become (0,0), (2,2),
                    // (4,2), (6,0).
                    if (Controls.Count() == 2)
                    {
                        var tmp1 = Controls[1];
                        var tmp0 = Controls[0];
                        var d = (tmp1 - tmp0) / 3;
                        Controls.Insert(1, tmp1 - d);
                        Controls.Insert(1, tmp0 + d);
                    }
                    else if (Controls.Count() == 3)
                    {
                        var tmp1 = Controls[1];
                        var tmp0 = Controls[0];
                        var tmp2 = Controls[2];

                        var d1 = (tmp1 - tmp0) / 3;
                        var d2 = (tmp1 - tmp2) / 3;

                        Controls.RemoveAt(1);
                        // The tmp2-side point is inserted first, so the second insert at index 1
                        // leaves the tmp0-side point ahead of it.
                        Controls.Insert(1, tmp2 + (d2 * 2));
                        Controls.Insert(1, tmp0 + (d1 * 2));
                    }
                }

                if (IsAutoKnot)
                {
                    // Builds n + ii + 2 zero knots for n + 1 controls. Each knot j from 4 to n is
                    // a running total that adds three consecutive chord lengths per step, divided
                    // by the final total. The fixed start index 4, the three-chord window and the
                    // four trailing ones fit ii = 3; for example, four controls give 0, 0, 0, 0,
                    // 1, 1, 1, 1, a single Bezier segment.
                    int n = Controls.Count() - 1;

                    Knots.Clear();
                    for (int i = 0; i < n + ii + 2; i++)
                    {
                        Knots.Add(0);
                    }

                    var dKnots = new double[n];
                    for (int i = 0; i < n; i++)
                    {
                        dKnots[i] = (Controls[i + 1] - Controls[i]).Length;
                    }

                    var dResult = 0.0;
                    for (int j = 4; j <= n + 1; j++)
                    {
                        for (int i = j - 3; i <= j - 1; i++)
                        {
                            dResult += dKnots[i - 1];
                        }
                        Knots[j] = dResult;
                    }

                    for (int j = 4; j <= n; j++)
                    {
                        Knots[j] /= dResult;
                    }

                    // With ii = 3, index Count - 4 is n + 1, the one knot left unscaled above, so
                    // this also sets it to 1.
                    Knots[Knots.Count - 4] = 1.0;
                    Knots[Knots.Count - 3] = 1.0;
                    Knots[Knots.Count - 2] = 1.0;
                    Knots[Knots.Count - 1] = 1.0;
                }
            }

            // Row 0 is Controls, with the last one repeated past the control count. From index
            // Knots.Count - Iteration - 1 + i onward, each entry copies its left neighbour. Rows
            // above 0 exist only if Iteration_DI is raised, and hold scaled differences of the row
            // below over a knot span.
            DI = new Point[Iteration_DI + 1, Knots.Count + 10];

            for (int i = 0; i < Iteration_DI + 1; i++)
            {
                for (int j = 0; j < Knots.Count + 10; j++)
                {
                    if (j >= (Knots.Count - Iteration - 1 + i))
                    {
                        DI[i, j] = DI[i, j - 1];
                    }
                    else if (i == 0)
                    {
                        DI[i, j] = j < Controls.Count() ? Controls[j] : Controls.LastOrDefault();
                    }
                    else if (j >= Knots.Count() || j + Iteration + 1 - i >= Knots.Count())
                    {
                        DI[i, j] = DI[i, j - 1];
                    }
                    else
                    {
                        DI[i, j] = (Point)((Iteration - i + 1) * (DI[i - 1, j] - DI[i - 1, j - 1]) / (Knots[j + Iteration + 1 - i] - Knots[j]));
                    }
                }
            }

            // BV has one row per basis level; ten spare columns beyond Knots.Count leave room for
            // Func's zeroing up to index Knots.Count and for the knots Func appends.
            BV = new double[ii + 1, Knots.Count + 10];

            // The tables are set only for the sampling loop and cleared right after, which is why
            // Func returns (0, 0) at other times.
            this.temp_DI = DI;
            this.temp_BV = BV;

            this.Points.Clear();
            // Takes Accuracy + 1 samples at evenly spaced t from 0 to 1 inclusive; with 64 that is
            // t = 0, 1/64, …, 1, giving 65 points.
            for (int i = 0; i <= Accuracy; i++)
            {
                var t = (double)i / Accuracy;
                var p = this.Func(t);
                this.Points.Add(p);
            }

            this.temp_DI = null;
            this.temp_BV = null;

            // ControlsOfBuildPoints keeps the control list that produced Points. For a
            // control-point spline, Controls is then reset to the copy taken at the start, undoing
            // the padding and Bezier inserts; for fit points, the solved controls stay in
            // Controls.
            this.ControlsOfBuildPoints.Clear();
            this.ControlsOfBuildPoints.AddRange(this.Controls);

            if (!this.IsFit)
            {
                this.Controls.Clear();
                this.Controls.AddRange(tmp_ctrls);
            }
        }

        /// <summary>
        /// ノットを逆順に反転した配列を返す
        /// </summary>
        /// <returns></returns>
        public float[] GetReverseNodes()
        {
            // Mirrors each knot about the last one and reverses the order, so 0, 0.25, 1 becomes
            // 0, 0.75, 1; with knots in 0..1 this matches t becoming 1 - t. Any 1.0 knots appended
            // by Func are included, and an empty list gives an empty array.
            if (Knots.Count == 0) return new float[0];
            float[] knots = new float[Knots.Count];
            float tmax = (float)Knots.Last();
            for (int i = 0; i < knots.Length; i++)
                knots[i] = tmax - (float)Knots[Knots.Count - i - 1];
            return knots;
        }

        #endregion Methods
    }
}
