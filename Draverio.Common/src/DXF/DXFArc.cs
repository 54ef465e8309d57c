/*
 * Reads an ARC entity, which adds a start angle (code 50) and an end angle (code 51) to the
 * circle's center and radius, then derives its end points and renders it as one arc segment.
 */
namespace Draverio.Common.DXF
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary> 円弧: from SAngle to EAngle (degrees) counterclockwise about its center </summary>
    public class DXFArc : DXFCircle
    {
        /// <summary> 開始点 </summary>
        public Point StartP;

        /// <summary> 終端点 </summary>
        public Point EndP;

        /// <summary> 開始角度 </summary>
        public double SAngle;

        /// <summary> 終端角度 </summary>
        public double EAngle;

        public DXFArc(DXFModel parent)
            : base(parent)
        {
            this.Type = EntityType.Arc;
        }

        public override void ReadProperties()
        {
            base.ReadProperties();
            while (this.EAngle < this.SAngle) this.EAngle += 360;
            // EAngle has been raised by 360 until it is not below SAngle, so 350 to 10 becomes 350
            // to 370, an arc that crosses 0.
            this.StartP = DXFHelper.ComputePoint(this.CenterP, this.radius, this.SAngle);
            this.EndP = DXFHelper.ComputePoint(this.CenterP, this.radius, this.EAngle);
        }

        protected override void ReadProperty(int code, double value)
        {
            switch (code)
            {
                case 50: this.SAngle = value; break;
                case 51: this.EAngle = value; break;
                default: base.ReadProperty(code, value); break;
            }
        }

        public override void Render(DrawingContext dc, StreamGeometryContext ctx)
        {
            // A sweep of more than 180 degrees needs the large-arc flag: 350 to 370 is 20 and
            // small, while 0 to 270 is large.
            var large = this.EAngle - this.SAngle > 180;
            // IsReverse swaps both the end points and the sweep direction, so the same arc is
            // traced from its other end.
            ctx.BeginFigure(this.IsReverse ? this.EndP : this.StartP, false, false);
            ctx.ArcTo(this.IsReverse ? this.StartP : this.EndP, new Size(this.radius, this.radius), 0, large,
                this.IsReverse ? SweepDirection.Counterclockwise : SweepDirection.Clockwise, true, false);
        }
    }
}
