/*
 * Reads an ELLIPSE entity as a center, a major-axis vector, an axis ratio and a parameter range,
 * then renders it as a polyline of Accuracy segments sampled along that range. ReadProperties
 * turns the major-axis vector, which is read as an offset from the center, into the end point
 * LongP, and Func uses LongP to rebuild both axes.
 */
namespace Draverio.Common.DXF
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary> 楕円: a closed ellipse (or its part from SParam to EParam) </summary>
    public class DXFEllipse : DXFEntity
    {
        /// <summary> 中心点 </summary>
        public Point CenterP;

        /// <summary> 長軸の端点 </summary>
        public Point LongP;

        /// <summary> 短軸と長軸の比 </summary>
        public double Ratio = 1;

        /// <summary> 開始と終端のパラメータ (radians) </summary>
        public double SParam = 0;
        /// <summary>
        /// The defaults of 0 and 2π give a full ellipse when codes 41 and 42 are absent.
        /// </summary>
        public double EParam = 2 * Math.PI;

        /// <summary> 描画線分の分割数 </summary>
        public int Accuracy = 64;

        private Vector major;

        public DXFEllipse(DXFModel parent)
            : base(parent)
        {
            this.Type = EntityType.Ellipse;
        }

        public override void ReadProperties()
        {
            base.ReadProperties();
            this.LongP = this.CenterP + this.major;
        }

        protected override void ReadProperty(int code, double value)
        {
            switch (code)
            {
                case 10: this.CenterP.X = value; break;
                case 20: this.CenterP.Y = value; break;
                case 11: this.major.X = value; break;
                case 21: this.major.Y = value; break;
                case 40: this.Ratio = value; break;
                case 41: this.SParam = value; break;
                case 42: this.EParam = value; break;
            }
        }

        /// <summary> The point at parameter t. </summary>
        public Point Func(double t)
        {
            var a = this.LongP - this.CenterP;
            // The minor axis is the major axis turned 90 degrees counterclockwise and scaled by
            // Ratio: a major axis of (4,0) with Ratio 0.5 gives (0,2), so t = π/2 lands at center
            // + (0,2).
            var b = new Vector(-a.Y, a.X) * this.Ratio;
            return this.CenterP + a * Math.Cos(t) + b * Math.Sin(t);
        }

        public override void Render(DrawingContext dc, StreamGeometryContext ctx)
        {
            var end = this.EParam;
            while (end <= this.SParam) end += 2 * Math.PI;
            // end has been raised by 2π until it is past SParam, so a range of 5 to 1 runs from 5
            // to 1+2π; the Accuracy+1 points include both ends, 65 by default.
            var points = Enumerable.Range(0, this.Accuracy + 1)
                .Select(i => this.Func(this.SParam + (end - this.SParam) * i / this.Accuracy));
            if (this.IsReverse) points = points.Reverse();
            var list = points.ToList();
            ctx.BeginFigure(list[0], false, false);
            ctx.PolyLineTo(list.Skip(1).ToList(), true, false);
        }
    }
}
