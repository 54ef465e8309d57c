/*
 * Samples one Bézier curve through its control points at Accuracy + 1 even parameter steps and
 * passes the points to SequenceManage as 2D or 3D points, chosen by Dimension; the degree is one
 * less than the number of control points, and editing the list does not rebuild.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    public class GLBezierPoints : GLDispersePoints
    {
        /// <summary>
        /// 控制点集
        /// </summary>
        private List<Point3F> controlpoints = new List<Point3F>();

        public GLBezierPoints()
            : base()
        {
            
        }
        /// <summary>
        /// 控制点集
        /// </summary>
        public IList<Point3F> ControlPoints
        {
            get { return controlpoints; }
        }

        public override void UpdateData()
        {
            if (is_frozen)
                return;
            IvUpdating();
            int deg = controlpoints.Count() - 1;
            // Fewer than two control points leave the data unchanged.
            if (deg <= 0)
                return;
            int[] _combsys = new int[deg + 1];
            List<PointF> list = new List<PointF>();
            List<Point3F> list3 = new List<Point3F>();
            _combsys[0] = 1;
            // Row of binomial coefficients, for example 1, 3, 3, 1 for four points.
            for (int i = 1; i <= deg; i++)
                _combsys[i] = _combsys[i - 1] * (deg - i + 1) / i;
            for (int i = 0; i <= Accuracy; i++)
            {
                double t = (double)i / Accuracy;
                double _t = 1 - t;
                double pow = Math.Pow(_t, deg);
                double x = 0;
                double y = 0;
                double z = 0;
                // The last sample is the last control point itself, because the running power is
                // updated by t/(1 − t), which divides by zero at t = 1.
                if (i == Accuracy)
                {
                    x = controlpoints[deg].X;
                    y = controlpoints[deg].Y;
                    if(Dimension >= 3)
                        z += controlpoints[deg].Z;
                }
                else
                {
                    for (int j = 0; j <= deg; j++)
                    {
                        Point3F _p = controlpoints[j];
                        x += _combsys[j] * pow * _p.X;
                        y += _combsys[j] * pow * _p.Y;
                        if (Dimension >= 3)
                            z += _combsys[j] * pow * _p.Z;
                        // Turns t^j·(1 − t)^(deg − j) into the next term's power.
                        pow *= t / _t;
                    }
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
            IvUpdated();
        }
        public override GLPoints Clone()
        {
            GLBezierPoints r = new GLBezierPoints();
            r.Load(this);
            return r;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLBezierPoints))
                return;
            GLBezierPoints p = (GLBezierPoints)_that;
            // A copy of the list, so editing either object's points leaves the other alone.
            controlpoints = p.controlpoints.ToList();
        }
    }
}
