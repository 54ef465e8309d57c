/*
 * Models a line segment as two endpoints, each held as an IUDVValue<float>, with every setter
 * wrapped in IvProp0 and IvProp1 calls that pass the property name. Rect derives an axis-aligned
 * bounding box from the endpoints. Apply writes the endpoints into a WPF Line, measured from that
 * box's minimum corner. Load(IUDVObject) copies clones of another line's endpoints. Save writes
 * each non-null endpoint as an XML attribute, and Load(fs, xe) parses the attributes back.
 * GetControlPoints exposes both endpoints as control points that reuse the line's own value
 * objects.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVLine : UDVShape, IUDVLine
    {
        /// <summary>
        /// Each setter calls IvProp0 before the assignment and IvProp1 after it, passing the
        /// property name; X1, Y0 and Y1 follow the same pattern.
        /// </summary>
        public IUDVValue<float> X0
        {
            get { return x0; }
            set
            {
                IvProp0("X0");
                x0 = value;
                IvProp1("X0");
            }
        }
        public IUDVValue<float> X1
        {
            get { return x1; }
            set
            {
                IvProp0("X1");
                x1 = value;
                IvProp1("X1");
            }
        }
        public IUDVValue<float> Y0
        {
            get { return y0; }
            set
            {
                IvProp0("Y0");
                y0 = value;
                IvProp1("Y0");
            }
        }
        public IUDVValue<float> Y1
        {
            get { return y1; }
            set
            {
                IvProp0("Y1");
                y1 = value;
                IvProp1("Y1");
            }
        }

        /// <summary>
        /// A null endpoint coordinate counts as 0. For example, endpoints (10,5) and (2,8) give
        /// left 2, bottom 5, width 8 and height 3.
        /// </summary>
        public override System.Windows.Rect Rect
        {
            get
            {
                Double x0 = X0?.Value ?? 0;
                Double x1 = X1?.Value ?? 0;
                Double y0 = Y0?.Value ?? 0;
                Double y1 = Y1?.Value ?? 0;
                Double left = Math.Min(x0, x1);
                Double right = Math.Max(x0, x1);
                Double bottom = Math.Min(y0, y1);
                Double top = Math.Max(y0, y1);
                return new System.Windows.Rect(left, bottom, right - left, top - bottom);
            }
            // The box is always derived from the endpoints, so assignments here are discarded.
            set
            {
            }
        }
        public override void Apply(System.Windows.Shapes.Shape wpfshape)
        {
            base.Apply(wpfshape);
            // Shapes other than a Line receive only the base styling.
            if (!(wpfshape is System.Windows.Shapes.Line))
            {
                return;
            }
            System.Windows.Shapes.Line line = (System.Windows.Shapes.Line)wpfshape;
            Double x0 = X0?.Value ?? 0;
            Double x1 = X1?.Value ?? 0;
            Double y0 = Y0?.Value ?? 0;
            Double y1 = Y1?.Value ?? 0;
            Double left = Math.Min(x0, x1);
            Double right = Math.Max(x0, x1);
            Double bottom = Math.Min(y0, y1);
            Double top = Math.Max(y0, y1);
            // Endpoints are shifted so the box's minimum corner becomes (0,0) while the direction
            // is kept. For example, (10,5) and (2,8) become line (8,0) to (0,3).
            Double x_0 = x0 - left;
            Double x_1 = x1 - left;
            Double y_0 = y0 - bottom;
            Double y_1 = y1 - bottom;
            line.X1 = x_0;
            line.X2 = x_1;
            line.Y1 = y_0;
            line.Y2 = y_1;
        }
        public override IUDVObject Create()
        {
            return new UDVLine();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (_that is UDVLine)
            {
                UDVLine line = (UDVLine)_that;
                // Cloning keeps the two lines from sharing value objects, and a null endpoint
                // stays null.
                X0 = line.X0?.Clone();
                X1 = line.X1?.Clone();
                Y0 = line.Y0?.Clone();
                Y1 = line.Y1?.Clone();
            }
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Null endpoints are omitted, so on load that property keeps its current value.
            if (X0 != null)
            {
                xe.SetV("X0", X0.ToString());
            }
            if (X1 != null)
            {
                xe.SetV("X1", X1.ToString());
            }
            if (Y0 != null)
            {
                xe.SetV("Y0", Y0.ToString());
            }
            if (Y1 != null)
            {
                xe.SetV("Y1", Y1.ToString());
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Attributes other than the four endpoint names are skipped by this switch.
            foreach (XAttribute at in xe.Attributes())
            {
                switch (at.Name.LocalName)
                {
                    case "X0":
                        X0 = UDVValue<float>.Parse(at.Value);
                        break;
                    case "X1":
                        X1 = UDVValue<float>.Parse(at.Value);
                        break;
                    case "Y0":
                        Y0 = UDVValue<float>.Parse(at.Value);
                        break;
                    case "Y1":
                        Y1 = UDVValue<float>.Parse(at.Value);
                        break;
                }
            }
        }
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            // Ids 0 and 1 mark the start and end. X and Y are the same objects as X0/Y0 and X1/Y1,
            // so changing their Value moves the line.
            yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Point, 0) { X = X0, Y = Y0 };
            yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Point, 1) { X = X1, Y = Y1 };
        }
        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }

        /// <summary>
        /// A new line starts with both endpoints at the origin.
        /// </summary>
        private IUDVValue<float> x0 = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> x1 = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> y0 = new UDVValue<float>() { Value = 0 };
        private IUDVValue<float> y1 = new UDVValue<float>() { Value = 0 };
    }
}
