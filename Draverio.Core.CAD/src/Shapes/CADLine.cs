/*
 * Straight segment between two points, with a dashed flag that only changes its display name.
 * Geometry queries (length, direction, point at a distance, crossings with a vertical or
 * horizontal line) are computed on demand from the two endpoints, and the points can come from DXF
 * group codes, an SPD record, XML or another line. The public setters raise the changing and
 * changed events around each assignment.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using Draverio.Core.CAD.IO.Dxfs;
using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Shapes
{
    public class CADLine : CADObject, ICADLine
    {
        private bool isvirtual;
        private PointF startpoint;
        private PointF endpoint;

        // 静态方法
        public static CADLine CreateFromDxf(DxfEntities entities)
        {
            CADLine line = new CADLine();
            // DXF group codes 10 and 20 carry the start X and Y, 11 and 21 the end X and Y; each
            // code replaces one coordinate and keeps the other, so the codes may arrive in any
            // order. Other codes are skipped.
            entities.ForEachAttributes<double>((_code, _value) =>
            {
                switch (_code)
                {
                    case 10:
                        line.StartPoint = new PointF((float)_value, line.StartPoint.Y);
                        break;
                    case 20:
                        line.StartPoint = new PointF(line.StartPoint.X, (float)_value);
                        break;
                    case 11:
                        line.EndPoint = new PointF((float)_value, line.EndPoint.Y);
                        break;
                    case 21:
                        line.EndPoint = new PointF(line.EndPoint.X, (float)_value);
                        break;
                }
                return false;
            });
            return line;
        }
        public static CADLine CreateFromSpd(ISpdShapeInfo spdinfo)
        {
            CADLine l = new CADLine();
            // Any other info yields a line whose endpoints are left unset.
            if (spdinfo is SpdLine)
            {
                SpdLine sl = (SpdLine)spdinfo;
                l.StartPoint = sl.Start;
                l.EndPoint = sl.End;
            }
            return l;
        }

        // 自带
        public override string ToString()
        {
            return string.Format("CAD Line {{ P0={0}, P1={1} }}", StartPoint, EndPoint);
        }

        // 核心属性
        public override string Name
        {
            get
            {
                // The dashed flag only selects which resource text names the line.
                if (IsVirtual)
                {
                    return Resources.MC_DashLine;
                }
                return Resources.MC_Line;
            }
        }
        public override string XName
        {
            get
            {
                return "Line";
            }
        }

        // 线类
        public bool IsVirtual
        {
            get
            {
                return isvirtual;
            }
            set
            {
                IvProp0("IsVirtual");
                isvirtual = value;
                IvProp1("IsVirtual");
            }
        }

        // 起始点、结束点
        public override PointF StartPoint
        {
            get
            {
                return startpoint;
            }
            set
            {
                IvProp0("StartPoint");
                startpoint = value;
                IvProp1("StartPoint");
            }
        }
        public override PointF EndPoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                IvProp0("EndPoint");
                endpoint = value;
                IvProp1("EndPoint");
            }
        }

        // 起始点、结束点的方向
        public override VectorF StartDirection
        {
            // A line has one direction, end minus start, not normalized, so its length equals the
            // line's length; assignments are ignored. EndDirection returns the same vector.
            get
            {
                return endpoint - startpoint;
            }
            set
            {
            }
        }
        public override VectorF EndDirection
        {
            get
            {
                return StartDirection;
            }
            set
            {
            }
        }

        // 长度
        public override double Length
        {
            get
            {
                return (endpoint - startpoint).Length;
            }
        }

        // 边界
        public override RectF Bounds
        {
            get
            {
                return new RectF(startpoint, endpoint);
            }
        }

        // 方法
        public override PointF GetPointOfDist(double dist)
        {
            // dist is measured from the start along the line and is not clamped, so values below 0
            // or above the length extrapolate. For (0,0)→(3,4), length 5, dist 2.5 gives (1.5, 2).
            // A zero-length line returns the start for any dist.
            VectorF v = endpoint - startpoint;
            float dist2 = v.Length;
            if (MathUtil.IsZero(dist2))
            {
                return startpoint;
            }
            return startpoint + v * (float)dist / dist2;
        }
        public override IEnumerable<PointF> GetPointsOfX(float x)
        {
            // Yields at most one point. A vertical line (zero x span) or an x outside [l, r]
            // yields nothing; otherwise y is interpolated: for (0,0)→(4,2) and x = 1, y = 0.5.
            float l = Math.Min(startpoint.X, endpoint.X);
            float r = Math.Max(startpoint.X, endpoint.X);
            if (MathUtil.IsZero(r - l))
            {
                yield break;
            }
            if (x < l)
            {
                yield break;
            }
            if (x > r)
            {
                yield break;
            }
            yield return new PointF(x, startpoint.Y + (endpoint.Y - startpoint.Y) * (x - startpoint.X) / (endpoint.X - startpoint.X));
        }
        public override IEnumerable<PointF> GetPointsOfY(float y)
        {
            // Same as GetPointsOfX with the axes swapped, so a horizontal line yields nothing.
            float l = Math.Min(startpoint.Y, endpoint.Y);
            float r = Math.Max(startpoint.Y, endpoint.Y);
            if (MathUtil.IsZero(r - l))
            {
                yield break;
            }
            if (y < l)
            {
                yield break;
            }
            if (y > r)
            {
                yield break;
            }
            yield return new PointF(startpoint.X + (endpoint.X - startpoint.X) * (y - startpoint.Y) / (endpoint.Y - startpoint.Y), y);
        }

        // 克隆
        public override ICADObject Clone()
        {
            CADLine cl = new CADLine();
            cl.Load(this);
            return cl;
        }
        public override void Load(ICADObject that)
        {
            // These go through the setters, so each copied value raises change events.
            base.Load(that);
            if (that is CADLine)
            {
                CADLine tl = (CADLine)that;
                IsVirtual = tl.IsVirtual;
                StartPoint = tl.StartPoint;
                EndPoint = tl.EndPoint;
            }
        }

        // XML方法
        public override void Save(XElement xe)
        {
            base.Save(xe);
            // IsVirtual is stored as an attribute, the endpoints as child elements.
            xe.SetB("IsVirtual", IsVirtual);
            xe.Add(PointF.GetData(StartPoint, "StartPoint"));
            xe.Add(PointF.GetData(EndPoint, "EndPoint"));
        }
        public override void Load(XElement xe)
        {
            base.Load(xe);
            // IsVirtual is written straight to the field, so no change event fires and an
            // unparsable value leaves it false; the points use the setters.
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "IsVirtual":
                        bool.TryParse(xa.Value, out isvirtual);
                        break;
                }
            }
            foreach (XElement xei in xe.Elements())
            {
                switch (xei.Name.LocalName)
                {
                    case "StartPoint":
                        StartPoint = PointF.LoadData(xei);
                        break;
                    case "EndPoint":
                        EndPoint = PointF.LoadData(xei);
                        break;
                }
            }
        }

        // 命令
        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            // Handles for dragging the start, the end and the centre; no position is passed with
            // them.
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartPoint));
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndPoint));
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Center));
        }
        public override IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartPoint);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndPoint);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.IsVirtual);
        }
    }
}
