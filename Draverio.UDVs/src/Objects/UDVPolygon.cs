/*
 * Describes a regular polygon by its edge count, centre, circumradius and rotation angle in
 * degrees, with every setter wrapped in IvProp0 and IvProp1 calls. Apply turns these parameters
 * into vertex positions on a WPF Polygon. GetControlPoints offers a single control point, placed
 * on the first vertex. Load(IUDVObject) copies another polygon's parameters, and Save and Load(fs,
 * xe) round-trip them as XML attributes, with EdgeNumber stored as an integer and the rest as
 * parsed values.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Xml.Linq;
using Draverio.UDVs.Files;

namespace Draverio.UDVs.Objects
{
    public class UDVPolygon:UDVShape,IUDVPolygon
    {
        /// <summary>
        /// EdgeNumber is not validated; zero or a negative count leaves Apply with an empty point
        /// list.
        /// </summary>
        public int EdgeNumber
        {
            get { return edgenumber; }
            set
            {
                IvProp0("EdgeNumber");
                edgenumber = value;
                IvProp1("EdgeNumber");
            }
        }
        public IUDVValue<float> CX
        {
            get { return cx; }
            set
            {
                IvProp0("CX");
                cx = value;
                IvProp1("CX");
            }
        }
        public IUDVValue<float> CY
        {
            get { return cy; }
            set
            {
                IvProp0("CY");
                cy = value;
                IvProp1("CY");
            }
        }
        public IUDVValue<float> Radius
        {
            get { return radius; }
            set
            {
                IvProp0("Radius");
                radius = value;
                IvProp1("Radius");
            }
        }
        public IUDVValue<float> Angle
        {
            get { return angle; }
            set
            {
                IvProp0("Angle");
                angle = value;
                IvProp1("Angle");
            }
        }
        public override void Apply(Shape wpfshape)
        {
            base.Apply(wpfshape);
            if (!(wpfshape is Polygon))
            {
                return;
            }
            Polygon polygon = (Polygon)wpfshape;
            Double ang = Angle?.Value ?? 0;
            Double rad = Radius?.Value ?? 0;
            Double cx = CX?.Value ?? 0;
            Double cy = CY?.Value ?? 0;
            // Clearing first makes a repeated Apply replace the vertices instead of appending to
            // them.
            polygon.Points.Clear();
            // Vertex i lies at angle ang + 360·i/EdgeNumber degrees on the circle around (cx, cy);
            // the 360d keeps the division in floating point. For example, 4 edges, angle 0, radius
            // 10 and centre (0,0) give about (10,0), (0,10), (-10,0) and (0,-10).
            for (int i = 0; i < EdgeNumber; i++)
            {
                double r = (ang + 360d * i / EdgeNumber) * Math.PI / 180;
                double sin = Math.Sin(r);
                double cos = Math.Cos(r);
                double x = cx + cos * rad;
                double y = cy + sin * rad;
                polygon.Points.Add(new Point(x, y));
            }
        }
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            Double ang = Angle?.Value ?? 0;
            Double rad = Radius?.Value ?? 0;
            Double cx = CX?.Value ?? 0;
            Double cy = CY?.Value ?? 0;
            // The point has kind Center and id 0, but it sits on the first vertex at angle Angle
            // rather than at (CX, CY). Its X and Y are new value objects, not the polygon's own.
            yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Center,0)
            {
                X = new UDVValue<float>() { Value = (float)(cx + rad * Math.Cos(ang * Math.PI / 180)) },
                Y = new UDVValue<float>() { Value = (float)(cy + rad * Math.Sin(ang * Math.PI / 180)) }
            };
        }
        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }
        public override IUDVObject Create()
        {
            return new UDVPolygon();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (_that is UDVPolygon)
            {
                UDVPolygon poly = (UDVPolygon)_that;
                // EdgeNumber is copied by value, and the float values are cloned so they are not
                // shared; null values stay null.
                EdgeNumber = poly.EdgeNumber;
                CX = poly.CX?.Clone();
                CY = poly.CY?.Clone();
                Radius = poly.Radius?.Clone();
                Angle = poly.Angle?.Clone();
            }
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // EdgeNumber is always written, while each float value is written only when it is
            // non-null.
            xe.SetI("EdgeNumber", EdgeNumber);
            if (CX != null)
            {
                xe.SetV("CX", CX.ToString());
            }
            if (CY != null)
            {
                xe.SetV("CY", CY.ToString());
            }
            if (Radius != null)
            {
                xe.SetV("Radius", Radius.ToString());
            }
            if (Angle != null)
            {
                xe.SetV("Angle", Angle.ToString());
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            foreach (XAttribute at in xe.Attributes())
            {
                switch (at.Name.LocalName)
                {
                    case "EdgeNumber":
                        // int.Parse throws on text that is not an integer.
                        EdgeNumber = int.Parse(at.Value);
                        break;
                    case "CX":
                        CX = UDVValue<float>.Parse(at.Value);
                        break;
                    case "CY":
                        CY = UDVValue<float>.Parse(at.Value);
                        break;
                    case "Radius":
                        Radius = UDVValue<float>.Parse(at.Value);
                        break;
                    case "Angle":
                        Angle = UDVValue<float>.Parse(at.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// A new polygon is a triangle of zero radius at the origin.
        /// </summary>
        private int edgenumber = 3;
        private IUDVValue<float> cx = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> cy = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> radius = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> angle = new UDVValue<float>() { Value = 0 };
    }
}
