/*
 * Models one curved CAD shape whose kind comes from two flags: Closed and KeptSquare pick circle,
 * arc, ellipse or elliptical arc, and every kind shares one set of center, radius, rotation and
 * angle fields. Instances are built from DXF entities, SPD shape infos, XML or another CADArc, and
 * all of these paths assign through the property setters except the numeric XML fields. Circular
 * kinds compute points, length and bounds in closed form. Elliptical kinds use a lazily built list
 * of cumulative segment distances, which each geometry setter discards. The setters also enforce
 * coupling between fields: Closed ties EndAngle to StartAngle, and KeptSquare keeps both radii
 * equal.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.IO.Dxfs;
using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;
using Draverio.GL;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// CAD圆弧，（目前）不支持多弧合并为特殊弧。
    /// </summary>
    public class CADArc
        : CADObject
        , ICADArc
    {
        /// <summary>
        /// 以Dxf实体创建。
        /// </summary>
        /// <param name="entities">Dxf实体</param>
        /// <returns>CAD圆弧</returns>
        public static CADArc CreateFromDxf(DxfEntities entities)
        {
            // The flags are set before any attribute is read, because group code 40 is routed by
            // KeptSquare and the Closed setter changes how later angle assignments behave.
            CADArc rtn = new CADArc();
            double? xaxis_x = null;
            double? xaxis_y = null;
            double? ratio = null;
            // Only CIRCLE and ARC turn KeptSquare on. Any other type name keeps the default false,
            // so code 40 is stored as the axis ratio instead of a radius.
            switch (entities.TypeName)
            {
                case "CIRCLE":
                    rtn.KeptSquare = true
                        ;
                    break;
                case "ARC":
                    rtn.KeptSquare = true;
                    break;
            }
            // A circle is marked closed before its attributes arrive, so any start or end angle it
            // carries is mirrored onto the other angle by the setters.
            if (entities.TypeName == "CIRCLE")
                rtn.Closed = true;
            entities.ForEachAttributes<double>((_code, _value) =>
            {
                switch (_code)
                {
                    // Codes 10 and 20 each replace one coordinate of the current center and keep
                    // the other, so they can arrive in either order.
                    case 10:
                        rtn.Center = new PointF((float)_value, rtn.Center.Y);
                        break;
                    case 20:
                        rtn.Center = new PointF(rtn.Center.X, (float)_value);
                        break;
                    // The axis vector components are only buffered here, because the radius and
                    // rotation can be derived only once both components and the optional ratio are
                    // known.
                    case 11:
                        xaxis_x = _value;
                        break;
                    case 21:
                        xaxis_y = _value;
                        break;
                    case 40:
                        if (rtn.KeptSquare)
                            rtn.LargeRadius = (float)_value;
                        else
                            ratio = _value;
                        break;
                    // Codes 41 and 42 hold parameters in radians and are converted to degrees, so
                    // a value of π becomes 180.
                    case 41:
                        rtn.StartAngle = (float)(_value * 180 / System.Math.PI);
                        break;
                    case 42:
                        rtn.EndAngle = (float)(_value * 180 / System.Math.PI);
                        break;
                    // Codes 50 and 51 are already in degrees. If both 41/42 and 50/51 appear,
                    // whichever comes later wins.
                    case 50:
                        rtn.StartAngle = (float)_value;
                        break;
                    case 51:
                        rtn.EndAngle = (float)_value;
                        break;
                }
                return false;
            });
            // Makes EndAngle at least StartAngle by adding whole turns. For example, start 300 and
            // end 30 become start 300 and end 390, so the angle span is always counted
            // counter-clockwise from the start.
            while (rtn.EndAngle < rtn.StartAngle)
                rtn.EndAngle += 360;
            // Example: a vector (0, 5) with ratio 0.4 gives LargeRadius 5, ShortRadius 2 and
            // RotateAngle 90. When no ratio was read, the short radius equals the long one.
            if (xaxis_x != null && xaxis_y != null)
            {
                var xaxis_vec = new System.Windows.Vector(xaxis_x.Value, xaxis_y.Value);
                var angle = System.Math.Atan2(xaxis_vec.Y, xaxis_vec.X);
                rtn.LargeRadius = (float)xaxis_vec.Length;
                rtn.ShortRadius = rtn.LargeRadius * (float)(ratio ?? 1.0);
                rtn.RotateAngle = (float)(angle * 180 / System.Math.PI);
            }
            // An ellipse counts as closed when its angles are within 0.1 of 0 and 360. Setting
            // Closed then pulls EndAngle back to StartAngle through the Closed setter, so a full
            // ellipse ends with both angles near 0.
            if (!rtn.KeptSquare)
                rtn.Closed = System.Math.Abs(rtn.StartAngle) < 0.1 && System.Math.Abs(rtn.EndAngle - 360) < 0.1;
            return rtn;
        }
        /// <summary>
        /// 以SPD信息创建。
        /// </summary>
        /// <param name="spdinfo">SPD信息</param>
        /// <returns>CAD圆弧</returns>
        public static CADArc CreateFromSpd(ISpdShapeInfo spdinfo)
        {
            // The four type checks are independent if statements. An info matching none of them
            // returns an arc with every field at its default.
            CADArc rtn = new CADArc();
            if (spdinfo is SpdCircle)
            {
                SpdCircle spdobj = (SpdCircle)spdinfo;
                rtn.Closed = true;
                rtn.KeptSquare = true;
                rtn.Center = spdobj.Center;
                rtn.LargeRadius = spdobj.Radius;
            }
            if (spdinfo is SpdEllipse)
            {
                SpdEllipse spdobj = (SpdEllipse)spdinfo;
                rtn.Closed = true;
                // KeptSquare is cleared before RotateAngle is assigned, because the rotation
                // setter ignores any value while KeptSquare is true.
                rtn.KeptSquare = false;
                rtn.Center = spdobj.Center;
                rtn.LargeRadius = spdobj.LR;
                rtn.ShortRadius = spdobj.SR;
                rtn.RotateAngle = spdobj.RotateAngle;
            }
            if (spdinfo is SpdArc)
            {
                SpdArc spdobj = (SpdArc)spdinfo;
                // Closed is cleared before the angles are set, so StartAngle and EndAngle keep
                // their separate values instead of being forced equal.
                rtn.Closed = false;
                rtn.KeptSquare = true;
                rtn.Center = spdobj.Center;
                rtn.LargeRadius = spdobj.Radius;
                rtn.StartAngle = spdobj.StartAngle;
                rtn.EndAngle = spdobj.EndAngle;
            }
            if (spdinfo is SpdEllipseArc)
            {
                SpdEllipseArc spdobj = (SpdEllipseArc)spdinfo;
                rtn.Closed = false;
                rtn.KeptSquare = false;
                rtn.Center = spdobj.Center;
                rtn.LargeRadius = spdobj.LR;
                rtn.ShortRadius = spdobj.SR;
                rtn.RotateAngle = spdobj.RotateAngle;
                rtn.StartAngle = spdobj.StartAngle;
                rtn.EndAngle = spdobj.EndAngle;
            }
            return rtn;
        }
        /// <summary>
        /// The text form depends on the same flag combinations as Name, and only the open kinds
        /// include the start and end angles.
        /// </summary>
        public override string ToString()
        {
            if (Closed && KeptSquare)
                return $"CAD Circle {{ C={Center}, R={LargeRadius} }}";
            else if(KeptSquare)
                return $"CAD Arc {{ C={Center}, R={LargeRadius}, A0={StartAngle}, A1={EndAngle} }}";
            else if(Closed)
                return $"CAD Ellipse {{ C={Center}, LR={LargeRadius}, SR={ShortRadius}, RA={RotateAngle} }}";
            else
                return $"CAD Ellipse Arc {{ C={Center}, LR={LargeRadius}, SR={ShortRadius}, RA={RotateAngle}, A0={StartAngle}, A1={EndAngle} }}";
        }
        #region Name
        /// <summary>
        /// Picks a localized display name from the two flags, checking circle first, then arc,
        /// ellipse and elliptical arc.
        /// </summary>
        public override string Name
        {
            get
            {
                if (keptsquare && closed) return Draverio.Common.Properties.Resources.MC_Cicle;
                else if (keptsquare) return Draverio.Common.Properties.Resources.MC_Arc;
                else if (closed) return Draverio.Common.Properties.Resources.MC_Ellipse;
                else return Draverio.Common.Properties.Resources.MC_Elliptical_Arc;
            }
        }
        /// <summary>
        /// These four strings are also the element names that Load(XElement) matches to restore
        /// Closed and KeptSquare.
        /// </summary>
        public override string XName
        {
            get
            {
                if (keptsquare && closed) return "Circle";
                else if (keptsquare) return "Arc";
                else if(closed) return "Ellipse";
                else return "Elliptical_Arc";
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// 取得或设置圆心。
        /// </summary>
        public PointF Center
        {
            get => center;
            set => _SetCenter(value);
        }
        /// <summary>
        /// 取得或设置N=0时半径，若keptsquare为true，则是半径，若为false，则是长半径。
        /// </summary>
        public float LargeRadius
        {
            get => largeradius;
            set => _SetLargeRadius(value);
        }
        /// <summary>
        /// 取得或设置N=0.25时半径，若keptsquare为true，则是半径，若为false，则是短半径。
        /// </summary>
        public float ShortRadius
        {
            get => shortradius;
            set => _SetShortRadius(value);
        }
        /// <summary>
        /// 取得或设置长轴逆时针旋转角度。如果keptsquare为true无效。
        /// </summary>
        public float RotateAngle
        {
            get => rotateangle;
            set => _SetRotateAngle(value);
        }
        /// <summary>
        /// 取得或设置起始角度。
        /// </summary>
        public float StartAngle
        {
            get => startangle;
            set => _SetStartAngle(value);
        }
        /// <summary>
        /// 取得或设置结束角度。
        /// </summary>
        public float EndAngle
        {
            get => endangle;
            set => _SetEndAngle(value);
        }
        /// <summary>
        /// 取得或设置一个值，表示该饿对象是个圆。
        /// </summary>
        public bool Closed
        {
            get => closed;
            set => _SetClosed(value);
        }
        /// <summary>
        /// 取得或设置一个值，表示该对象是个正圆（长轴和短轴相等且长轴不会旋转）。
        /// </summary>
        public bool KeptSquare
        {
            get => keptsquare;
            set => _SetKeptSquare(value);
        }
        /// <summary>
        /// 取得或设置起始点。
        /// </summary>
        public override PointF StartPoint
        {
            // The start point is computed from StartAngle each time it is read. The paired setters
            // do not change any stored field.
            get => GetPoint(startangle);
            set => _SetStartPoint(value);
        }
        /// <summary>
        /// 取得或设置结束点。
        /// </summary>
        public override PointF EndPoint
        {
            // A closed shape reports its start point as its end point, so the whole outline begins
            // and ends at StartAngle.
            get => Closed ? StartPoint : GetPoint(endangle);
            set => _SetEndPoint(value);
        }
        /// <summary>
        /// 取得或设置起始方向。
        /// </summary>
        public override VectorF StartDirection
        {
            get => GetDirection(startangle);
            set => _SetStartDirection(value);
        }
        /// <summary>
        /// 取得或设置结束方向。
        /// </summary>
        public override VectorF EndDirection
        {
            get => Closed ? StartDirection : GetDirection(endangle);
            set => _SetEndDirection(value);
        }
        /// <summary>
        /// 取得为0时的点。
        /// </summary>
        public PointF LargePoint { get => GetPoint(0); }
        /// <summary>
        /// 取得为90时的点。
        /// </summary>
        public PointF ShortPoint { get => GetPoint(90); }
        /// <summary>
        /// 取得对象长度。
        /// </summary>
        public override double Length
        {
            get
            {
                // Circular length is computed directly. For example, radius 10 from 0° to 90°
                // gives 10·90·π/180 ≈ 15.71, and a closed circle gives 2π·10 ≈ 62.83.
                if (KeptSquare)
                {
                    if (Closed) return (float)(LargeRadius * 2 * Math.PI);
                    else return (float)(LargeRadius * Math.Abs(EndAngle - StartAngle) * Math.PI/180);
                }
                else
                {
                    // For ellipses the length is the cumulative distance stored in the last
                    // segment counter, which is rebuilt first if a setter discarded it.
                    MakeDistCounterNotNull();
                    return distctrs.LastOrDefault().Dist;
                }
            }
        }
        /// <summary>
        /// 取得边界矩阵。
        /// </summary>
        public override RectF Bounds
        {
            get
            {
                if (KeptSquare)
                {
                    if (Closed) return new RectF(
                            center.X - LargeRadius, center.Y - LargeRadius,
                            LargeRadius * 2, LargeRadius * 2);
                    else
                    {
                        // Sector k covers angles from 90k up to 90(k+1). The list holds the
                        // extreme points at 0°, 90°, 180° and 270°, and the box must include each
                        // extreme point the arc sweeps past.
                        var sector0 = (int)(StartAngle / 90);
                        var sector1 = (int)(EndAngle / 90);
                        var list = new List<PointF>();
                        var rtn = RectF.Empty;
                        //Big
                        list.Add(new PointF(Center.X + LargeRadius, Center.Y));
                        //Short
                        list.Add(new PointF(Center.X, Center.Y + LargeRadius));
                        //Big
                        list.Add(new PointF(Center.X - LargeRadius, Center.Y));
                        //Short
                        list.Add(new PointF(Center.X, Center.Y - LargeRadius));

                        rtn.Union(StartPoint);
                        rtn.Union(EndPoint);
                        // Example: start 30 and end 200 give sectors 0 and 2. Step 0 adds the 90°
                        // point and step 1 adds the 180° point, so the box covers the top and left
                        // extremes that lie between the two endpoints.
                        for (int i = sector0; i != sector1; i += sector1 < sector0 ? -1 : 1)
                        {
                            int isector0 = sector0 % 4;
                            int isector1 = i % 4;
                            // Stops once the index wraps back to the starting sector, so arcs
                            // spanning more than a full turn add each extreme point at most once.
                            if (isector1 == isector0 && i != sector0) break;
                            if(sector1 > sector0)
                            {
                                isector1++;
                                if (isector1 >= 4) isector1 = 0;
                            }
                            rtn.Union(list[isector1]);
                        }
                        return rtn;
                    }
                } 
                else
                {
                    // Ellipse bounds come from the sampled segment endpoints, so they are only as
                    // tight as the sampling.
                    MakeDistCounterNotNull();
                    return CADPointMap.GetBounds(distctrs);
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// 获取指定角度对应的参数角。
        /// </summary>
        /// <param name="angle">逆时针沿中心向右往上旋转角度，单位：度。</param>
        /// <returns>指定角度对应的参数角，单位：弧度。</returns>
        public float GetAngleT(float angle)
        {
            // On a circle the parameter angle equals the polar angle, so the function only
            // converts degrees to radians.
            if (keptsquare)
                return (float)(angle * Math.PI / 180);
            // vx and vy are the rotated half-axes with lengths LargeRadius and ShortRadius. A
            // point at parameter t lies at center + vx·cos t + vy·sin t.
            float c0 = (float)Math.Cos(rotateangle * Math.PI / 180);
            float s0 = (float)Math.Sin(rotateangle * Math.PI / 180);
            var vx = new VectorF(largeradius * c0, largeradius * s0);
            var vy = new VectorF(-shortradius * s0, shortradius * c0);
            var vvx = (System.Windows.Vector)vx;
            var vvy = (System.Windows.Vector)vy;
            // The normalized axes give the direction v, measured from the rotated major axis
            // rather than from the world x-axis.
            vvx.Normalize();
            vvy.Normalize();
            var c = (float)Math.Cos(angle * Math.PI / 180);
            var s = (float)Math.Sin(angle * Math.PI / 180);
            var v = vvx * c + vvy * s;
            // Solves the 2×2 linear system in the coefficients of vx and vy that produce the
            // direction v. The atan2 of those coefficients is the parameter angle.
            var gauss = new GaussLinear(new double[][] {
                new double[]{ vx.X, vy.X, -v.X },
                new double[]{ vx.Y, vy.Y, -v.Y } });
            var sol = gauss.Caculate();
            // The coefficients satisfy tan t = (LargeRadius/ShortRadius)·tan(angle). For example,
            // radii 4 and 2 with angle 45° give tan t = 2, so t ≈ 63.4°.
            return (float)Math.Atan2(sol[1], sol[0]);
        }
        /// <summary>
        /// 获取指定角度的点。
        /// </summary>
        /// <param name="angle">逆时针沿中心向右往上旋转角度，单位：度。</param>
        /// <returns>指定角度的点。</returns>
        public PointF GetPoint(float angle)
        {
            // A circle point is center + R·(cos, sin). For example, center (1, 1), radius 2 and
            // angle 90 give (1, 3).
            if(keptsquare)
            {
                var cs = (float)Math.Cos(angle * Math.PI / 180);
                var sn = (float)Math.Sin(angle * Math.PI / 180);
                return new PointF(center.X + largeradius * cs, center.Y + largeradius * sn);
            }
            var c0 = (float)Math.Cos(rotateangle * Math.PI / 180);
            var s0 = (float)Math.Sin(rotateangle * Math.PI / 180);
            var vx = new VectorF(largeradius * c0, largeradius * s0);
            var vy = new VectorF(-shortradius * s0, shortradius * c0);
            // The polar angle is converted to the ellipse parameter first, so the returned point
            // lies along the requested direction and not at the raw parameter.
            var a = GetAngleT(angle);
            c0 = (float)Math.Cos(a);
            s0 = (float)Math.Sin(a);
            return center + vx * c0 + vy * s0;
        }
        /// <summary>
        /// 获取指定 距离 的点。
        /// </summary>
        /// <param name="dist">距离。</param>
        /// <returns>指定距离的点。</returns>
        public override PointF GetPointOfDist(double dist)
        {
            // On a circle, dist/(R·π)·180 converts arc length to degrees. For example, R = 2 and
            // dist = π give 90°, stepped forward from StartAngle, or backward when EndAngle is not
            // greater than StartAngle.
            if (keptsquare)
            {
                if (EndAngle > StartAngle)
                    return GetPoint(StartAngle + (float)(dist / (LargeRadius*Math.PI) * 180));
                else
                    return GetPoint(StartAngle - (float)(dist / (LargeRadius * Math.PI) * 180));
            }
            else
            {
                // Ellipses locate the distance by binary search over the cumulative counters, so
                // the result follows the sampled polyline.
                MakeDistCounterNotNull();
                return CADPointMap.BinarySearchPointOfDist(distctrs, dist);
            }
        }
        /// <summary>
        /// 取得X坐标下的对应点。
        /// </summary>
        /// <param name="x">X坐标。</param>
        /// <returns>X坐标下的对应点。</returns>
        public override IEnumerable<PointF> GetPointsOfX(float x)
        {
            // A vertical line outside center.X ± R misses the circle entirely, and the method
            // yields nothing.
            if (keptsquare)
            {
                PointF? p0 = null;
                PointF? p1 = null;
                if (x < center.X - largeradius) yield break;  //too small.
                if (x > center.X + largeradius) yield break;  //Too big.
                // At the left or right extreme the line touches the circle at one point, so only
                // p0 is produced.
                if (MathUtil.IsZero(x - (center.X - largeradius))
                    || MathUtil.IsZero(x - (center.X + largeradius)))
                { p0 = new PointF(x, center.Y); }
                else
                {
                    // Example: center (0, 0), R = 5 and x = 3 give cos 0.6 and sin 0.8, so the
                    // candidates are (3, -4) and (3, 4).
                    var cos0 = (x - center.X) / largeradius;
                    var sin0 = Math.Sqrt(1 - cos0 * cos0);
                    p0 = new PointF(x, (float)(center.Y - sin0 * largeradius));
                    p1 = new PointF(x, (float)(center.Y + sin0 * largeradius));
                }
                // Each candidate is kept only if _HitInArc places it within the arc's angle range.
                // A closed circle keeps both candidates.
                if (p0 != null && _HitInArc(p0.Value)) yield return p0.Value;
                if (p1 != null && _HitInArc(p1.Value)) yield return p1.Value;
            }
            else
            {
                // Rebuilds the half-axis vectors for the same parameter form used by GetPoint, in
                // double precision.
                double ma0 = Math.Cos(RotateAngle * Math.PI / 180);
                double mb0 = Math.Sin(RotateAngle * Math.PI / 180);
                var dirx = new System.Windows.Vector(LargeRadius * ma0, LargeRadius * mb0);
                var diry = new System.Windows.Vector(-ShortRadius * mb0, ShortRadius * ma0);
                double? sin0 = null, sin1 = null;
                // x becomes relative to the center, matching the center-relative points that
                // _HitSinCosOfX computes.
                x -= center.X;
                // The x equation dirx.X·cos t + diry.X·sin t = x, with cos² replaced by 1 − sin²,
                // becomes this quadratic in sin t. Its coefficients are listed from the sin² term
                // down to the constant.
                using (Poly2 poly = new Poly2(new double[]
                {
                    dirx.X * dirx.X + diry.X * diry.X,
                    -2*x*diry.X,
                    x*x - dirx.X*dirx.X
                }))
                {
                    // Keeps at most the first two roots of the quadratic.
                    foreach (var sin2 in poly.Calculate())
                    {
                        if (sin0 == null) sin0 = sin2;
                        else if (sin1 == null) sin1 = sin2;
                    }
                }
                // When the quadratic has no root, the line misses the ellipse and nothing is
                // yielded.
                if (sin0 == null) yield break;
                foreach (var p in _HitSinOfX(x, sin0.Value)) yield return p;
                foreach (var p in _HitSinOfX(x, sin1.Value)) yield return p;
            }
        }
        /// <summary>
        /// 取得Y坐标下的对应点。
        /// </summary>
        /// <param name="y">Y坐标。</param>
        /// <returns>Y坐标下的对应点。</returns>
        public override IEnumerable<PointF> GetPointsOfY(float y)
        {
            // Mirrors GetPointsOfX with the roles of x and y swapped: it tests center.Y ± R and
            // solves for the x values on the horizontal line.
            if(keptsquare)
            {
                PointF? p0 = null;
                PointF? p1 = null;
                if (y < center.Y - largeradius) yield break;  //too small.
                if (y > center.Y + largeradius) yield break;  //Too big.
                if (MathUtil.IsZero(y - (center.Y - largeradius))
                    || MathUtil.IsZero(y - (center.Y + largeradius)))
                { p0 = new PointF(center.X, y); }
                else
                {
                    var cos0 = (y - center.Y) / largeradius;
                    var sin0 = Math.Sqrt(1 - cos0 * cos0);
                    p0 = new PointF((float)(center.X - sin0 * largeradius),y);
                    p1 = new PointF((float)(center.X + sin0 * largeradius),y);
                }
                if (p0 != null && _HitInArc(p0.Value)) yield return p0.Value;
                if (p1 != null && _HitInArc(p1.Value)) yield return p1.Value;
            }
            else
            {
                double ma0 = Math.Cos(RotateAngle * Math.PI / 180);
                double mb0 = Math.Sin(RotateAngle * Math.PI / 180);
                var dirx = new System.Windows.Vector(LargeRadius * ma0, LargeRadius * mb0);
                var diry = new System.Windows.Vector(-ShortRadius * mb0, ShortRadius * ma0);
                double? sin0 = null, sin1 = null;
                // y becomes relative to the center, matching the center-relative points that
                // _HitSinCosOfY computes.
                y -= center.Y;
                // The same substitution applied to the y equation dirx.Y·cos t + diry.Y·sin t = y
                // gives this quadratic in sin t.
                using (Poly2 poly = new Poly2(new double[]
                {
                    dirx.Y * dirx.Y + diry.Y * diry.Y,
                    -2*y*diry.Y,
                    y*y - dirx.Y*dirx.Y
                }))
                {
                    foreach (var sin2 in poly.Calculate())
                    {
                        if (sin0 == null) sin0 = sin2;
                        else if (sin1 == null) sin1 = sin2;
                    }
                }
                if (sin0 == null) yield break;
                foreach (var p in _HitSinOfY(y, sin0.Value)) yield return p;
                foreach (var p in _HitSinOfY(y, sin1.Value)) yield return p;
            }
        }
        /// <summary>
        /// A root outside [-1, 1] cannot be a sine and is skipped. Otherwise both signs of cosine
        /// are tried, because the root fixes only sin t.
        /// </summary>
        protected IEnumerable<PointF> _HitSinOfX(double x, double sin)
        {
            if (sin < -1) yield break;
            if (sin > 1) yield break;
            double cos0 = Math.Sqrt(1 - sin * sin), cos1 = -cos0;
            PointF? p0;
            if ((p0 = _HitSinCosOfX(x, sin, cos0)) != null) yield return p0.Value;
            if ((p0 = _HitSinCosOfX(x, sin, cos1)) != null) yield return p0.Value;
        }
        /// <summary>
        /// Same as _HitSinOfX, but each candidate is checked against a y value.
        /// </summary>
        protected IEnumerable<PointF> _HitSinOfY(double y, double sin)
        {
            if (sin < -1) yield break;
            if (sin > 1) yield break;
            double cos0 = Math.Sqrt(1 - sin * sin), cos1 = -cos0;
            PointF? p0;
            if ((p0 = _HitSinCosOfY(y, sin, cos0)) != null) yield return p0.Value;
            if ((p0 = _HitSinCosOfY(y, sin, cos1)) != null) yield return p0.Value;
        }
        protected PointF? _HitSinCosOfX(double x, double sin, double cos)
        {
            // For an open shape the candidate is kept only if its parameter angle lies between the
            // parameter angles of StartAngle and EndAngle, both taken from atan2 in −π to π.
            float angle = (float)Math.Atan2(sin, cos);
            float angl0 = GetAngleT(StartAngle);
            float angl1 = GetAngleT(EndAngle);
            if (!closed && angle < angl0) return null;
            if (!closed && angle > angl1) return null;
            var c0 = (float)Math.Cos(rotateangle * Math.PI / 180);
            var s0 = (float)Math.Sin(rotateangle * Math.PI / 180);
            var vx = new VectorF(largeradius * c0, largeradius * s0);
            var vy = new VectorF(-shortradius * s0, shortradius * c0);
            var ret = vx * (float)cos + vy * (float)sin;
            // Replacing cos² during the squaring step allows a mirrored candidate. Only a point
            // whose recomputed x matches the requested value within MathUtil.IsZero is kept.
            if (!MathUtil.IsZero(ret.X - x)) return null;
            return center + ret;
        }
        /// <summary>
        /// Counterpart of _HitSinCosOfX for horizontal lines. It applies the same parameter range
        /// test and checks the y component instead of x.
        /// </summary>
        protected PointF? _HitSinCosOfY(double y, double sin, double cos)
        {
            float angle = (float)Math.Atan2(sin, cos);
            float angl0 = GetAngleT(StartAngle);
            float angl1 = GetAngleT(EndAngle);
            if (!closed && angle < angl0) return null;
            if (!closed && angle > angl1) return null;
            var c0 = (float)Math.Cos(rotateangle * Math.PI / 180);
            var s0 = (float)Math.Sin(rotateangle * Math.PI / 180);
            var vx = new VectorF(largeradius * c0, largeradius * s0);
            var vy = new VectorF(-shortradius * s0, shortradius * c0);
            var ret = vx * (float)cos + vy * (float)sin;
            if (!MathUtil.IsZero(ret.Y - y)) return null;
            return center + ret;
        }
        /// <summary>
        /// A closed shape accepts every point. For an open circle the polar angle of the point, moved
        /// by whole turns to lie at or past StartAngle, must not pass EndAngle.
        /// </summary>
        protected bool _HitInArc(PointF p)
        {
            if (closed) return true;
            if(keptsquare)
            {
                VectorF _p = p - center;
                var angl = Math.Atan2(_p.Y, _p.X) * 180 / Math.PI;
                // Example: start 350, end 400 and a point at polar 20° give ((20 − 350) % 360 +
                // 360) % 360 = 30, so the angle becomes 380, which lies inside the arc. The extra
                // +360 offsets C#'s negative remainder.
                angl = startangle + ((angl - startangle) % 360 + 360) % 360;
                return angl >= startangle && angl <= endangle;
            }
            return false;
        }
        /// <summary>
        /// 获取指定角度的圆弧点的方向导数。
        /// </summary>
        /// <param name="angle">角度。</param>
        /// <returns>圆弧点的方向导数。</returns>
        public VectorF GetDirection(float angle)
        {
            // Returns the center-to-point vector turned by a quarter turn, so its length equals
            // that distance rather than one.
            PointF p = Center;
            var vec = GetPoint(angle) - p;
            // When EndAngle is greater than StartAngle the vector turns clockwise, so (1, 0)
            // becomes (0, -1). Otherwise it turns counter-clockwise, so (1, 0) becomes (0, 1).
            if (EndAngle > StartAngle) 
                vec = new VectorF(vec.Y, -vec.X);
            else
                vec = new VectorF(-vec.Y, vec.X);
            return vec;
        }
        /// <summary>
        /// Each setter wraps its field write in IvProp0/IvProp1 calls for the property and for any
        /// derived points it moves, and it discards the distance cache so the next ellipse query
        /// rebuilds it.
        /// </summary>
        protected void _SetCenter(PointF value)
        {
            IvProp0("Center");
            IvProp0("StartPoint");
            IvProp0("EndPoint");
            center = value;
            InvalidateDistCounter();
            IvProp1("Center");
            IvProp1("StartPoint");
            IvProp1("EndPoint");
        }
        protected void _SetLargeRadius(float value)
        {
            IvProp0("StartPoint");
            IvProp0("EndPoint");
            IvProp0("LargeRadius");
            largeradius = value;
            IvProp1("LargeRadius");
            InvalidateDistCounter();
            // A circle keeps both radii equal, so changing one also writes the other, wrapped in
            // its own IvProp pair.
            if (keptsquare && shortradius != value)
            {
                IvProp0("ShortRadius");
                shortradius = value;
                IvProp1("ShortRadius");
            }
            IvProp1("StartPoint");
            IvProp1("EndPoint");
        }
        protected void _SetShortRadius(float value)
        {
            IvProp0("StartPoint");
            IvProp0("EndPoint");
            IvProp0("ShortRadius");
            shortradius = value;
            IvProp1("ShortRadius");
            InvalidateDistCounter();
            // Mirrors LargeRadius in the same way while KeptSquare is set. The equality check
            // stops the two setters from calling each other.
            if (keptsquare && largeradius != value)
            {
                IvProp0("LargeRadius");
                largeradius = value;
                IvProp1("LargeRadius");
            }
            IvProp1("StartPoint");
            IvProp1("EndPoint");
        }
        protected void _SetRotateAngle(float value)
        {
            // While KeptSquare is true the rotation change is dropped without any IvProp call.
            if (keptsquare) return;
            IvProp0("RotateAngle");
            IvProp0("StartPoint");
            IvProp0("EndPoint");
            rotateangle = value;
            InvalidateDistCounter();
            IvProp1("RotateAngle");
            IvProp1("StartPoint");
            IvProp1("EndPoint");
        }
        protected void _SetStartAngle(float value)
        {
            IvProp0("StartAngle");
            IvProp0("StartPoint");
            startangle = value;
            InvalidateDistCounter();
            IvProp1("StartAngle");
            IvProp1("StartPoint");
            // On a closed shape the two angle setters copy into each other. The recursion ends
            // after one step because the second call finds both angles equal. For example, setting
            // 30 makes both angles 30.
            if (Closed && endangle != startangle)
                _SetEndAngle(startangle);
        }
        protected void _SetEndAngle(float value)
        {
            IvProp0("EndAngle");
            IvProp0("EndPoint");
            endangle = value;
            InvalidateDistCounter();
            IvProp1("EndAngle");
            IvProp1("EndPoint");
            if (Closed && startangle != endangle)
                _SetStartAngle(endangle);
        }
        protected void _SetClosed(bool value)
        {
            IvProp0("Closed");
            closed = value;
            InvalidateDistCounter();
            IvProp1("Closed");
            // Closing the shape collapses the angle span by moving EndAngle onto StartAngle.
            // Opening it leaves both angles as they are.
            if (closed && endangle != startangle)
                _SetEndAngle(startangle);
        }
        protected void _SetKeptSquare(bool value)
        {
            IvProp0("KeptSquare");
            keptsquare = value;
            InvalidateDistCounter();
            IvProp1("KeptSquare");
            // Turning KeptSquare on copies LargeRadius into ShortRadius. Turning it off keeps the
            // current radii.
            if (keptsquare && shortradius != largeradius)
                _SetShortRadius(largeradius);
            if (keptsquare && rotateangle != 0)
                _SetRotateAngle(0);
        }
        protected void _SetStartPoint(PointF value)
        {
        }
        protected void _SetEndPoint(PointF value)
        {
        }
        protected void _SetStartDirection(VectorF value)
        {
        }
        protected void _SetEndDirection(VectorF value)
        {
        }
        #endregion
        #region Infrastructures.
        /// <summary>
        /// The copy goes through Load, so it gets the same values and flags that Load transfers,
        /// including whatever base.Load copies.
        /// </summary>
        public override ICADObject Clone()
        {
            var rtn = new CADArc();
            rtn.Load(this);
            return rtn;
        }
        public override void Load(ICADObject that)
        {
            base.Load(that);
            // A source that is not a CADArc contributes only its base data.
            if (!(that is CADArc)) return;
            var arc = (CADArc)that;
            // Values pass through the public setters under the flags the target holds at that
            // moment, so radius mirroring and the rotation guard apply. The flags themselves are
            // copied last.
            Center = arc.Center;
            LargeRadius = arc.LargeRadius;
            ShortRadius = arc.ShortRadius;
            RotateAngle = arc.RotateAngle;
            StartAngle = arc.StartAngle;
            EndAngle = arc.EndAngle;
            Closed = arc.Closed;
            KeptSquare = arc.KeptSquare;
        }
        public override void Save(XElement xe)
        {
            base.Save(xe);
            // Closed and KeptSquare are not written as elements. Load(XElement) recovers them from
            // the element's local name.
            var xs = PointF.GetData(Center, "Center");
            xe.Add(xs);
            xs = new XElement("LargeRadius", LargeRadius);
            xe.Add(xs);
            xs = new XElement("ShortRadius", ShortRadius);
            xe.Add(xs);
            xs = new XElement("RotateAngle", RotateAngle);
            xe.Add(xs);
            xs = new XElement("StartAngle", StartAngle);
            xe.Add(xs);
            xs = new XElement("EndAngle", EndAngle);
            xe.Add(xs);
        }
        public override void Load(XElement xe)
        {
            base.Load(xe);
            // The flags are set from the element name before the children are read. An
            // unrecognized name leaves the current flags unchanged.
            string n = xe.Name.LocalName;
            switch (n)
            {
                case "Circle":
                    Closed = true;
                    KeptSquare = true;
                    break;
                case "Arc":
                    Closed = false;
                    KeptSquare = true;
                    break;
                case "Ellipse":
                    Closed = true;
                    KeptSquare = false;
                    break;
                case "Elliptical_Arc":
                    Closed = false;
                    KeptSquare = false;
                    break;
            }
            foreach (var xs in xe.Elements())
            {
                n = xs.Name.LocalName;
                switch (n)
                {
                    case "Center":
                        Center = PointF.LoadData(xs);
                        break;
                    case "LargeRadius":
                        // The numeric fields are parsed straight into backing fields with
                        // invariant culture, bypassing the setters, so no mirroring, rotation
                        // guard or IvProp calls apply. A value that fails to parse sets the field
                        // to 0.
                        float.TryParse(xs.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out largeradius);
                        break;
                    case "ShortRadius":
                        float.TryParse(xs.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out shortradius);
                        break;
                    case "RotateAngle":
                        float.TryParse(xs.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out rotateangle);
                        break;
                    case "StartAngle":
                        float.TryParse(xs.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out startangle);
                        break;
                    case "EndAngle":
                        float.TryParse(xs.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out endangle);
                        break;
                }
            }
        }
        /// <summary>
        /// Closed shapes expose the center and four axis handles that alternate between the long
        /// and short radius. Open circles expose the center, both endpoints and one radius handle.
        /// </summary>
        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            if(Closed)
            {
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius), GetPoint(0));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius), GetPoint(90));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius), GetPoint(180));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius), GetPoint(270));
            }
            else if(KeptSquare)
            {
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartPoint));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndPoint));
                // The radius handle sits at the middle angle. For example, an arc from 0 to 90
                // places it at GetPoint(45).
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius), GetPoint((StartAngle+EndAngle)/2));
            }
            else
            {
                // Both endpoints are captured once and then reused for the handle positions and
                // the vector arguments of the last two actions.
                PointF p0 = StartPoint, p1 = EndPoint;
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius), GetPoint(0));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius), GetPoint(90));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius), GetPoint(180));
                yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius), GetPoint(270));
                yield return new CADMouseAction(CADChangeProperty.Create(
                    cad, this, Enum_CADChangeProperty.StartPoint), p0, new VectorF(p0.Y, -p0.X), true);
                yield return new CADMouseAction(CADChangeProperty.Create(
                    cad, this, Enum_CADChangeProperty.EndPoint), p1, new VectorF(-p1.Y, p1.X), true);
            }
        }
        /// <summary>
        /// Only full circles list diameter, length and area, and only open circles list the
        /// contained angle. Closed ellipses show just the center, radii and rotation.
        /// </summary>
        public override IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            if(Closed && KeptSquare)
            {
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Diameter);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Length);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Area);
            }
            else if (Closed)
            {
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.RotateAngle);
            }
            else if(KeptSquare)
            {
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartPoint);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndPoint);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartAngle);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndAngle);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ContainsAngle);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Length);
            }
            else
            {
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartPoint);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndPoint);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.LargeRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ShortRadius);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartAngle);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndAngle);
                yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.RotateAngle);
            }
        }
        #endregion
        #region Fields and Counter
        /// <summary>
        /// 制作距离counter。
        /// </summary>
        protected void MakeDistCounterNotNull()
        {
            // The cache is built only when it is null, so repeated queries reuse it until a setter
            // calls InvalidateDistCounter.
            if (distctrs != null) return;
            distctrs = new List<CADPointDistCounter>();
            double dist = 0.0;
            var points = new GLArcPoints();
            var s0 = (float)Math.Sin(RotateAngle * Math.PI / 180);
            var c0 = (float)Math.Cos(RotateAngle * Math.PI / 180);
            // Every generator input is assigned between IsFrozen true and false, and then
            // UpdateData produces the sampled outline once.
            points.IsFrozen = true;
            points.GL_DrawCode = 1;
            points.Center = new Point3F(Center.X, Center.Y, 0);
            points.LawerX = new Vector3F(LargeRadius * c0, LargeRadius * s0, 0);
            points.LawerY = new Vector3F(-ShortRadius * s0, ShortRadius * c0, 0);
            points.Alpha_Start = StartAngle;
            points.Alpha_End = EndAngle;
            points.Alpha_Closed = Closed;
            points.IsFrozen = false;
            points.UpdateData();
            // Data is read as flat groups of four floats (x0, y0, x1, y1), and a trailing
            // incomplete group is ignored. Dist accumulates, so segments of length 1 and 2 store 1
            // and then 3.
            for (int i = 0; i+3 < points.Data.Count; i += 4)
            {
                var x0 = points.Data[i];
                var y0 = points.Data[i + 1];
                var x1 = points.Data[i + 2];
                var y1 = points.Data[i + 3];
                var p0 = new PointF(x0, y0);
                var p1 = new PointF(x1, y1);
                var vec = p1 - p0;
                dist += vec.Length;
                distctrs.Add(new CADPointDistCounter
                {
                    P0 = p0,
                    P1 = p1,
                    Dist = dist
                });
            }
            
        }
        /// <summary>
        /// 使距离counter失效。
        /// </summary>
        protected void InvalidateDistCounter()
        {
            // Clearing and nulling the list forces the next Length, Bounds or GetPointOfDist call
            // on an ellipse to rebuild it from the current fields.
            if (distctrs != null) distctrs.Clear();
            distctrs = null;
        }
        /// <summary>
        /// 中心点。
        /// </summary>
        private PointF center;
        /// <summary>
        /// 代表0度的半径。
        /// </summary>
        private float largeradius;
        /// <summary>
        /// 代表90度的半径。
        /// </summary>
        private float shortradius;
        /// <summary>
        /// 全局旋转角度。
        /// </summary>
        private float rotateangle;
        /// <summary>
        /// 起始角度。
        /// </summary>
        private float startangle;
        /// <summary>
        /// 终止角度。
        /// </summary>
        private float endangle;
        /// <summary>
        /// 是否为圆。
        /// </summary>
        private bool closed;
        /// <summary>
        /// 是否为正圆。
        /// </summary>
        private bool keptsquare;
        /// <summary>
        /// 距离计算器。
        /// </summary>
        protected List<CADPointDistCounter> distctrs;
        #endregion
    }
}
