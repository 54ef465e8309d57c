/*
 * Evaluates a B-spline curve, optionally rational, at Accuracy + 1 evenly spaced parameters t from
 * 0 to 1 and passes the points to SequenceManage as 2D or 3D points, chosen by Dimension.
 * RangeStarts serves as the knot vector, Iteration as the degree and RangeWeights as per-point
 * weights that default to 1. The lists are handed out live, and neither editing them nor setting
 * Iteration rebuilds, so UpdateData must be called afterwards.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    public class GLBSplinePoints : GLDispersePoints
    {
        int iteration;
        List<Point3F> controlpoints = new List<Point3F>();
        List<double> rangestarts = new List<double>();
        List<double> rangeweights = new List<double>();

        public GLBSplinePoints()
            : base()
        {
            
        }

        public IList<Point3F> ControlPoints
        {
            get { return controlpoints; }
        }
        public IList<double> RangeStarts
        {
            get { return rangestarts; }
        }
        public IList<double> RangeWeights
        {
            get { return rangeweights; }
        }
        public int Iteration
        {
            get { return iteration; }
            set { iteration = value; }
        }

        public override void UpdateData()
        {
            // b[i − begin, r] holds the degree-r basis value of control point i, for the at most
            // Iteration + 1 points whose basis can be nonzero at t.
            double[,] b = new double[iteration + 1, iteration + 1];
            List<PointF> list = new List<PointF>();
            List<Point3F> list3 = new List<Point3F>();
            int _rangepos = 0;
            for (int k = 0; k <= Accuracy; k++)
            {
                double t = (double)k / Accuracy;
                double x = 0;
                double y = 0;
                double z = 0;
                double _isum = 0;
                // The knot cursor is never reset because t only grows; with RangeStarts ascending,
                // it ends as the count of knots ≤ t.
                for (; _rangepos < rangestarts.Count() && rangestarts[_rangepos] <= t; _rangepos++)
                {
                }
                // When no knot is ≤ t the window is empty and that sample is the origin.
                int begin = Math.Max(0, _rangepos - iteration - 1);
                int end = _rangepos - 1;
                for (int i = begin; i <= end; i++)
                {
                    if(i + 1 >= rangestarts.Count())
                        b[i - begin, 0] = t >= rangestarts[i] ? 1 : 0;
                    else
                        b[i - begin, 0] = t >= rangestarts[i] && t < rangestarts[i + 1] ? 1 : 0;
                }
                // Cox–de Boor recursion; a term whose knot span is zero is skipped, which treats
                // 0/0 as 0. Example: knots 0,0,0,1,1,1, degree 2 and t = 0.5 give basis values
                // 0.25, 0.5, 0.25 for points 0 to 2.
                for (int r = 1; r <= Iteration; r++)
                {
                    for (int i = Math.Max(begin, end - r); i <= end; i++)
                    {
                        b[i - begin, r] = 0;
                        if (i + r < rangestarts.Count())
                        {
                            if (rangestarts[i + r] != rangestarts[i])
                                b[i - begin, r] += b[i - begin, r - 1] * (t - rangestarts[i]) / (rangestarts[i + r] - rangestarts[i]);
                            if (i + r + 1 < rangestarts.Count() && i + 1 <= end && rangestarts[i + r + 1] != rangestarts[i + 1])
                                b[i - begin, r] += b[i - begin + 1, r - 1] * (rangestarts[i + r + 1] - t) / (rangestarts[i + r + 1] - rangestarts[i + 1]);
                        }
                    }
                }
                for (int i = begin; i <= end; i++)
                {
                    // Basis values past the last control point are ignored.
                    if (i >= controlpoints.Count())
                        break;
                    Point3F _p = controlpoints[i];
                    x += _p.X * b[i - begin, Iteration] * (i < rangeweights.Count() ? rangeweights[i] : 1);
                    y += _p.Y * b[i - begin, Iteration] * (i < rangeweights.Count() ? rangeweights[i] : 1);
                    if (Dimension >= 3)
                        z += _p.Z * b[i - begin, Iteration] * (i < rangeweights.Count() ? rangeweights[i] : 1);
                    _isum += b[i - begin, Iteration] * (i < rangeweights.Count() ? rangeweights[i] : 1);
                }
                // The sum is divided by the total of the weighted basis values in the window. When no
                // weights are supplied it is left as is.
                if (rangeweights.Count() > 0 && _isum > 0)
                {
                    x /= _isum;
                    y /= _isum;
                    z /= _isum;
                }
                if (Dimension == 2)
                    list.Add(new PointF((float)x, (float)y));
                if (Dimension == 3)
                    list3.Add(new Point3F((float)x, (float)y, (float)z));
            }
            if (Dimension == 2)
                SequenceManage(list);
            if (Dimension == 3)
                SequenceManage(list3);
        }
        public override GLPoints Clone()
        {
            GLBSplinePoints r = new GLBSplinePoints();
            r.Load(this);
            return r;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLBSplinePoints))
                return;
            GLBSplinePoints p = (GLBSplinePoints)_that;
            // ToList gives the copy its own three lists, so later edits to either object's lists
            // leave the other alone.
            controlpoints = p.controlpoints.ToList();
            rangestarts = p.rangestarts.ToList();
            rangeweights = p.rangeweights.ToList();
            iteration = p.iteration;
        }
    }
}
