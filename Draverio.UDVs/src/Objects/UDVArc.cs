/*
 * Models an elliptical arc by centre, radii, and start and end angles in degrees, and turns it
 * into a bounding box, a WPF path and three edit handles. GetPoint is the single mapping from an
 * angle to a point: angles grow counterclockwise on screen, with 0 at the right and 90 at the top,
 * because y is taken as cy minus the sine term. Rect and Apply both build on GetPoint. Apply
 * shifts the path so that the box's top-left corner becomes its origin. Every property setter
 * passes its name to IvProp0 before and to IvProp1 after replacing the field.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.UDVs.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Shapes;
    using System.Windows.Media;
    using Draverio.UDVs.Files;

    /// <summary>
    /// 円弧。
    /// </summary>
    public class UDVArc : UDVShape, IUDVArc
    {
        /// <summary>
        /// Each value defaults to 0 except the end angle, so a fresh arc sweeps a quarter turn from
        /// 0 to 90 degrees with zero radii.
        /// </summary>
        private IUDVValue<float> cx = new UDVValue<float>() { Value = 0  };
        private IUDVValue<float> cy = new UDVValue<float>() { Value = 0  };
        private IUDVValue<float> rx = new UDVValue<float>() { Value = 0  };
        private IUDVValue<float> ry = new UDVValue<float>() { Value = 0  };
        private IUDVValue<float> startangle = new UDVValue<float>() { Value = 0  };
        private IUDVValue<float> endangle = new UDVValue<float>() { Value = 90  };

        public IUDVValue<float> CX
        {
            get
            {
                return this.cx;
            }
            set
            {
                this.IvProp0("CX");
                this.cx = value;
                this.IvProp1("CX");
            }
        }

        public IUDVValue<float> CY
        {
            get
            {
                return this.cy;
            }
            set
            {
                this.IvProp0("CY");
                this.cy = value;
                this.IvProp1("CY");
            }
        }

        public IUDVValue<float> RX
        {
            get
            {
                return this.rx;
            }
            set
            {
                this.IvProp0("RX");
                this.rx = value;
                this.IvProp1("RX");
            }
        }

        public IUDVValue<float> RY
        {
            get
            {
                return this.ry;
            }
            set
            {
                this.IvProp0("RY");
                this.ry = value;
                this.IvProp1("RY");
            }
        }

        public IUDVValue<float> StartAngle
        {
            get
            {
                return this.startangle;
            }
            set
            {
                this.IvProp0("StartAngle");
                this.startangle = value;
                this.IvProp1("StartAngle");
            }
        }

        public IUDVValue<float> EndAngle
        {
            get
            {
                return this.endangle;
            }
            set
            {
                this.IvProp0("EndAngle");
                this.endangle = value;
                this.IvProp1("EndAngle");
            }
        }

        public override Rect Rect
        {
            get
            {
                // Missing values count as 0, so null radii collapse the box to a point at the
                // centre.
                double cx = this.CX?.Value ?? 0f;
                double cy = this.CY?.Value ?? 0f;
                double rx = this.RX?.Value ?? 0f;
                double ry = this.RY?.Value ?? 0f;
                // Normalised into [0, 360); the axis tests below also check the next turn for sweeps that wrap.
                double startangle = this.StartAngle?.Value ?? 0f;
                while (startangle < 0) startangle += 360;
                while (startangle >= 360) startangle -= 360;
                // The end is lifted by whole turns until it is not below the start, so the sweep
                // always runs counterclockwise from the start; for example, start 300 and end 60
                // become 300 and 420.
                double endangle = this.EndAngle?.Value ?? 0f;
                while (endangle < startangle) endangle += 360;





                Point startpoint = this.GetPoint((float)startangle);
                Point endpoint = this.GetPoint((float)endangle);


                // The box starts as the one spanned by the two end points. It is then widened to
                // the ellipse's extreme on each side whose axis angle (90 top, 180 left, 270
                // bottom, 360 right) lies strictly inside the sweep.
                double left = Math.Min(startpoint.X, endpoint.X);
                double right = Math.Max(startpoint.X, endpoint.X);
                double top = Math.Min(startpoint.Y, endpoint.Y);
                double bottom = Math.Max(startpoint.Y, endpoint.Y);

                // The 90 axis is crossed either in the first turn (start below 90, end past it) or
                // in the next turn (end past 450). Example with centre (0,0), radii 10, start 45
                // and end 135: the end points give top ≈ -7.07, this test raises it to -10, and no
                // other side changes, so the result is Rect(-7.07, -10, 14.14, 2.93).
                if (startangle < 90 || endangle > 450)
                {
                    if (endangle > 90)
                    {
                        top = (cy) - (ry);
                    }
                }

                if (startangle < 180 || endangle > 540)
                {
                    if (endangle > 180)
                    {
                        left = (cx) - (rx);
                    }
                }

                if (startangle < 270 || endangle > 630)
                {
                    if (endangle > 270)
                    {
                        bottom = (cy) + (ry);
                    }
                }

                // After normalisation the start is always below 360, so only the end decides
                // whether the right-hand extreme is reached, as with 300 to 420.
                if (startangle < 360)
                {
                    if (endangle > 360)
                    {
                        right = (cx) + (rx);
                    }
                }

                return new Rect(left, top, right - left, bottom - top);
            }
            set
            {

            }
        }

        /// <summary>
        /// Angles need not be normalised, since sine and cosine repeat every turn. Example: centre
        /// (10,10), radii (5,5) and angle 90 give approximately (10,5), the top of the ellipse,
        /// because y is measured downwards.
        /// </summary>
        public Point GetPoint(float angle180)
        {
            double cx = this.CX?.Value ?? 0f;
            double cy = this.CY?.Value ?? 0f;
            double rx = this.RX?.Value ?? 0f;
            double ry = this.RY?.Value ?? 0f;

            double angleradian = angle180 * Math.PI / 180f;
            double sin = Math.Sin(angleradian);
            double cos = Math.Cos(angleradian);

            double x = (cx) + (cos * rx);

            double y = (cy) - (sin * ry);

            return new Point(x, y);
        }

        public override void Apply(Shape wpfshape)
        {
            // The base part is applied first; only a Path receives the arc geometry, and any other
            // shape gets just the base settings.
            base.Apply(wpfshape);

            if (!(wpfshape is Path))
            {
                return;
            }

            Path wpfpath = (Path)wpfshape;

            var rect = this.Rect;
            // Subtracting the box corner makes the geometry local to the shape's own box, so the
            // path's coordinates start at (0,0).
            var offset = new Vector(-rect.Left, -rect.Top);

            double rx = RX?.Value ?? 0f;
            double ry = RY?.Value ?? 0f;
            double startangle = StartAngle?.Value ?? 0f;
            double endangle = EndAngle?.Value ?? 0f;

            while (endangle < startangle) endangle += 360f;

            // A sweep above 180 degrees selects the large arc of the two possible ones.
            // Counterclockwise direction matches GetPoint's angle orientation. The figure is left
            // open, so no chord is drawn.
            double angle = endangle - startangle;

            PathGeometry path = new PathGeometry(new PathFigure[]
            {
                new PathFigure(
                    this.GetPoint((float)startangle) + offset,
                    new PathSegment[] {
                        new ArcSegment(this.GetPoint((float)endangle) + offset, new Size(rx, ry), 0d,
                            angle > 180d,
                            SweepDirection.Counterclockwise,
                            true)
                    },
                    false
                    ),
            });

            wpfpath.Data = path;
        }

        public override IUDVObject Create()
        {
            return new UDVArc();
        }

        /// <summary>
        /// Clones the arc values of another UDVArc through the setters. A null value on the other
        /// arc stays null here. For any other object type, only the base part is loaded.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (!(_that is UDVArc))
            {
                return;
            }

            UDVArc that = (UDVArc)_that;

            this.CX = that.CX?.Clone();
            this.CY = that.CY?.Clone();
            this.RX = that.RX?.Clone();
            this.RY = that.RY?.Clone();
            this.StartAngle = that.StartAngle?.Clone();
            this.EndAngle = that.EndAngle?.Clone();
        }

        /// <summary>
        /// Each value is written under its own name through ToString. Null values are skipped, so a
        /// later Load leaves those fields as they were.
        /// </summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            if (this.CX != null)
            {
                xe.SetV("CX", this.CX.ToString());
            }

            if (this.CY != null)
            {
                xe.SetV("CY", this.CY.ToString());
            }

            if (this.RX != null)
            {
                xe.SetV("RX", this.RX.ToString());
            }

            if (this.RY != null)
            {
                xe.SetV("RY", this.RY.ToString());
            }

            if (this.StartAngle != null)
            {
                xe.SetV("StartAngle", this.StartAngle.ToString());
            }

            if (this.EndAngle != null)
            {
                xe.SetV("EndAngle", this.EndAngle.ToString());
            }
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // Attributes are matched by local name and unknown names are ignored. A missing name
            // keeps the field's current value, so a new arc keeps its defaults.
            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case "CX":
                        this.CX = UDVValue<float>.Parse(attr.Value);
                        break;

                    case "CY":
                        this.CY = UDVValue<float>.Parse(attr.Value);
                        break;

                    case "RX":
                        this.RX = UDVValue<float>.Parse(attr.Value);
                        break;

                    case "RY":
                        this.RY = Draverio.UDVs.Objects.UDVValue<float>.Parse(attr.Value);
                        break;

                    case "StartAngle":
                        this.StartAngle = UDVValue<float>.Parse(attr.Value);
                        break;

                    case "EndAngle":
                        this.EndAngle = UDVValue<float>.Parse(attr.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// The iterator runs lazily, so the end points are computed when enumeration starts, not
        /// when this method is called.
        /// </summary>
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            double startangle = this.StartAngle?.Value ?? 0f;
            double endangle = this.EndAngle?.Value ?? 0f;

            Point startpoint = this.GetPoint((float)startangle);
            Point endpoint = this.GetPoint((float)endangle);

            {
                UDVShapeControlPoint cp = new UDVShapeControlPoint(
                    this,
                    Enum_UDVShapeControlPoint.Point,
                    0);

                // The start and end handles (kind Point, indexes 0 and 1) get new values holding
                // the computed coordinates, narrowed to float.
                cp.X = new UDVValue<float>() { Value = (float)startpoint.X };
                cp.Y = new UDVValue<float>() { Value = (float)startpoint.Y };

                yield return cp;
            }

            {
                UDVShapeControlPoint cp = new UDVShapeControlPoint(
                                    this,
                                    Enum_UDVShapeControlPoint.Radius,
                                    0);

                // The centre handle (kind Radius) is given the arc's own CX and CY objects, not
                // clones.
                cp.X = this.CX;
                cp.Y = this.CY;

                yield return cp;
            }

            {
                UDVShapeControlPoint cp = new UDVShapeControlPoint(
                    this,
                    Enum_UDVShapeControlPoint.Point,
                    1);

                cp.X = new UDVValue<float>() { Value = (float)endpoint.X };
                cp.Y = new UDVValue<float>() { Value = (float)endpoint.Y };

                yield return cp;
            }
        }

        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }
    }
}
