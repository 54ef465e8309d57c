/*
 * Builds a tensor-product Bézier surface from ControlPoints, read as rows of Dim0 points. Each row
 * is sampled as a Bézier curve at Accuracy + 1 parameters, then each column of those samples is
 * sampled again across the rows. The resulting (Accuracy + 1) × (Accuracy + 1) grid goes to
 * MatrixManage. Changing Dim0 or the list does not rebuild.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    public class GLBezier2Points : GLDispersePoints
    {
        /// <summary>
        /// 控制点集
        /// </summary>
        private List<Point3F> controlpoints = new List<Point3F>();
        /// <summary>
        /// 控制点集1维长度
        /// </summary>
        private int dim0 = 2;

        public GLBezier2Points()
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
        /// <summary>
        /// 获取1维长度
        /// </summary>
        public int Dim0
        {
            get { return dim0; }
            set
            {
                dim0 = value;
                IvProp("Dim0");
            }
        }

        public override void UpdateData()
        {
            if (is_frozen)
                return;
            IvUpdating();
            // At least two points per row and two rows are needed, or the method returns before
            // building anything; a partial last row is left out, since the integer division and
            // the row loop below both drop it.
            int deg0 = dim0 - 1;
            if (deg0 <= 0)
                return;
            int deg1 = controlpoints.Count() / dim0 - 1;
            if (deg1 <= 0)
                return;
            int[] _combsys0 = new int[deg0 + 1];
            int[] _combsys1 = new int[deg1 + 1];

            // Binomial coefficients by C(n, i) = C(n, i − 1)·(n − i + 1)/i, exact in integers;
            // degree 3 gives 1, 3, 3, 1.
            _combsys0[0] = 1;
            for (int i = 1; i <= deg0; i++)
                _combsys0[i] = _combsys0[i - 1] * (deg0 - i + 1) / i;
            _combsys1[0] = 1;
            for (int i = 1; i <= deg1; i++)
                _combsys1[i] = _combsys1[i - 1] * (deg1 - i + 1) / i;

            // pool holds the samples row by row, row r sample j at r·(Accuracy + 1) + j, which the
            // second pass indexes.
            List<Point3F> pool = new List<Point3F>();
            for (int i = 0; i + dim0 <= controlpoints.Count(); i += dim0)
            {
                for (int j = 0; j <= Accuracy; j++)
                {
                    // At t = 1 the row's last control point is used directly, because the power
                    // update below divides by 1 − t.
                    if (j == Accuracy)
                    {
                        pool.Add(controlpoints[i + deg0]);
                        continue;
                    }
                    double t = (double)j / Accuracy;
                    double _t = 1 - t;
                    // xpow starts at (1 − t)^deg and each step multiplies it by t/(1 − t), giving
                    // t^k·(1 − t)^(deg − k) for term k.
                    double xpow = Math.Pow(_t, deg0);
                    double x = 0;
                    double y = 0;
                    double z = 0;
                    for (int k = 0; k <= deg0; k++)
                    {
                        Point3F _p = controlpoints[i + k];
                        x += _combsys0[k] * xpow * _p.X;
                        y += _combsys0[k] * xpow * _p.Y;
                        z += _combsys0[k] * xpow * _p.Z;
                        xpow *= t / _t;
                    }
                    pool.Add(new Point3F((float)x, (float)y, (float)z));
                }
            }
            List<Point3F> list = new List<Point3F>();
            for (int j = 0; j <= Accuracy; j++)
            {
                for (int k = 0; k <= Accuracy; k++)
                {
                    // As in the first pass, the end sample takes the last row's sample directly.
                    if (k == Accuracy)
                    {
                        list.Add(pool[deg1 * (Accuracy + 1) + j]);
                        continue;
                    }
                    double t = (double)k / Accuracy;
                    double _t = 1 - t;
                    double xpow = Math.Pow(_t, deg1);
                    double x = 0;
                    double y = 0;
                    double z = 0;
                    for (int i = 0; i <= deg1; i++)
                    {
                        Point3F _p = pool[i * (Accuracy + 1) + j];
                        x += _combsys1[i] * xpow * _p.X;
                        y += _combsys1[i] * xpow * _p.Y;
                        z += _combsys1[i] * xpow * _p.Z;
                        xpow *= t / _t;
                    }
                    list.Add(new Point3F((float)x, (float)y, (float)z));
                }
            }
            MatrixManage(list, Accuracy + 1, Accuracy + 1);
            IvUpdated();
        }
        public override GLPoints Clone()
        {
            GLBezier2Points r = new GLBezier2Points();
            r.Load(this);
            return r;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLBezier2Points))
                return;
            GLBezier2Points p = (GLBezier2Points)_that;
            dim0 = p.dim0;
            controlpoints = p.controlpoints.ToList();
        }
    }
}
