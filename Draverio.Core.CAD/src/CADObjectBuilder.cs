using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using System.Collections.Generic;

namespace Draverio.Core.CAD
{
    /// <summary>
    /// Builds the drawing's shapes for code outside the CAD part (CAD.GetObjectBuilder): ladder
    /// blocks and PLS images drawn into a CAD.
    /// </summary>
    public class CADObjectBuilder : ICADObjectBuilder
    {
        public ICADLine BuildLine(PointF p0, PointF p1, bool isvirtual)
        {
            return new CADLine { StartPoint = p0, EndPoint = p1, IsVirtual = isvirtual };
        }

        public ICADArc BuildCircle(PointF c, float r)
        {
            return new CADArc { KeptSquare = true, Closed = true, Center = c, LargeRadius = r };
        }

        public ICADArc BuildArc(PointF c, float r, float a0, float a1)
        {
            return new CADArc { KeptSquare = true, Center = c, LargeRadius = r, StartAngle = a0, EndAngle = a1 };
        }

        /// <summary>
        /// An elliptic arc: r0 is the inner (short) radius, r1 the outer (long) one, ar0 the turn
        /// of the long axis.
        /// </summary>
        public ICADArc BuildArc(PointF c, float r0, float r1, float ar0, float a0, float a1)
        {
            return new CADArc { Center = c, LargeRadius = r1, ShortRadius = r0, RotateAngle = ar0, StartAngle = a0, EndAngle = a1 };
        }

        /// <summary>
        /// The spline keeps the fit points (curve through them) or the control points; it works
        /// out its own knots, so the given knots, weights and accuracies are not held.
        /// </summary>
        public ICADBSpline BuildBSpline(bool used_fits, IList<System.Windows.Point> fits, bool used_ctrls, IList<System.Windows.Point> ctrls, bool used_knots, IList<double> knots, bool used_weights, IList<double> weights, int iteration, int iteration_di, bool centerward_parametilize)
        {
            var spline = new CADBSpline { FitToControlPoints = used_fits };
            foreach (var p in (used_fits ? fits : ctrls) ?? new System.Windows.Point[0])
                spline.AddControlPoint(new PointF((float)p.X, (float)p.Y));
            return spline;
        }
    }
}
