/*
 * Reads the center (codes 10 and 20) and radius (code 40) of a CIRCLE entity and renders the
 * circle as two half-circle arcs.
 */
namespace Draverio.Common.DXF
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary> 円 </summary>
    public class DXFCircle : DXFEntity
    {
        /// <summary> 中心点 </summary>
        public Point CenterP;

        /// <summary> 半径 </summary>
        public double radius;

        public DXFCircle(DXFModel parent)
            : base(parent)
        {
            this.Type = EntityType.Circle;
        }

        protected override void ReadProperty(int code, double value)
        {
            switch (code)
            {
                case 10: this.CenterP.X = value; break;
                case 20: this.CenterP.Y = value; break;
                // Any other code is dropped; DXFArc handles its angle codes before it falls back
                // here.
                case 40: this.radius = value; break;
            }
        }

        /// <summary> Starts and ends at the point on the +X side of the center. </summary>
        public override void Render(DrawingContext dc, StreamGeometryContext ctx)
        {
            var size = new Size(this.radius, this.radius);
            var sweep = this.IsReverse ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;
            // A single WPF ArcTo whose start and end are the same point draws nothing, so the
            // circle is split at 180 degrees: with center (0,0) and radius 2, the figure runs
            // (2,0), (-2,0), (2,0).
            ctx.BeginFigure(DXFHelper.ComputePoint(this.CenterP, this.radius, 0), false, false);
            ctx.ArcTo(DXFHelper.ComputePoint(this.CenterP, this.radius, 180), size, 0, false, sweep, true, false);
            ctx.ArcTo(DXFHelper.ComputePoint(this.CenterP, this.radius, 0), size, 0, false, sweep, true, false);
        }
    }
}
