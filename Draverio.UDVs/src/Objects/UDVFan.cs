/*
 * Turns the inherited arc into a closed pie slice that runs from the centre to the start point,
 * along the arc to the end point and back. It reuses the arc's properties, GetPoint, storage and
 * control points. Only the bounding box, which must also take in the centre, and the drawing are
 * replaced.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.UDVs.Objects;
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// 扇型。
    /// </summary>
    public class UDVFan : UDVArc, IUDVFan
    {
        public override Rect Rect
        {
            get
            {
                double cx = this.CX?.Value ?? 0f;
                double cy = this.CY?.Value ?? 0f;
                double rx = this.RX?.Value ?? 0f;
                double ry = this.RY?.Value ?? 0f;
                double startangle = this.StartAngle?.Value ?? 0f;

                while (startangle < 0d) startangle += 360d;
                while (startangle >= 360d) startangle -= 360d;

                double endangle = this.EndAngle?.Value ?? 0f;

                while (endangle < startangle) endangle += 360d;

                Point startpoint = this.GetPoint((float)startangle);
                Point endpoint = this.GetPoint((float)endangle);


                // The box also includes the centre, because both straight edges of the slice meet
                // there. Example with centre (0,0), radii 10, start 0 and end 90: the points
                // (10,0), (≈0,-10) and the centre give Rect(0, -10, 10, 10). No axis test fires,
                // because 90 is not strictly inside the sweep.
                double left = Math.Min((cx), Math.Min(startpoint.X, endpoint.X));
                double right = Math.Max((cx), Math.Max(startpoint.X, endpoint.X));
                double top = Math.Min((cy), Math.Min(startpoint.Y, endpoint.Y));
                double bottom = Math.Max((cy), Math.Max(startpoint.Y, endpoint.Y));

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

        public override void Apply(Shape wpfshape)
        {
            base.Apply(wpfshape);

            if (!(wpfshape is Path))
            {
                return;
            }

            Path wpfpath = (Path)wpfshape;

            var rect = this.Rect;
            var offset = new Vector(-rect.Left, -rect.Top);

            double rx = RX?.Value ?? 0f;
            double ry = RY?.Value ?? 0f;
            double startangle = StartAngle?.Value ?? 0f;
            double endangle = EndAngle?.Value ?? 0f;

            // Only the sweep is raised by whole turns; the end angle itself stays raw, which still
            // gives the same end point. A sweep above 180 selects the large arc.
            double angle = endangle - startangle;

            while (angle < 0d) angle += 360d;

            // The figure is closed, so after the line from the centre and the arc, an edge back to
            // the centre completes the slice.
            PathGeometry path = new PathGeometry(new PathFigure[]
            {
                new PathFigure(
                    new Point(CX?.Value ?? 0d, CY?.Value ?? 0d) + offset,
                    new PathSegment[] {
                        new LineSegment(
                            this.GetPoint((float)startangle) + offset, true),
                        new ArcSegment(this.GetPoint((float)endangle) + offset, new Size(rx, ry), 0d,
                            angle > 180d,
                            SweepDirection.Counterclockwise,
                            true)
                    },
                    true
                    ),
            });

            wpfpath.Data = path;
        }

        /// <summary>
        /// Replaces the arc's factory so that the new instance is a UDVFan.
        /// </summary>
        public override IUDVObject Create()
        {
            return new UDVFan();
        }
    }
}
