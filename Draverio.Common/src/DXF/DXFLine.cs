namespace Draverio.Common.DXF
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary> 線分 </summary>
    public class DXFLine : DXFEntity
    {
        /// <summary> 開始点 </summary>
        public Point StartP;

        /// <summary> 終端点 </summary>
        public Point EndP;

        /// <summary> 実線であるか: false for a move between two separate parts of the path </summary>
        public bool IsReal;

        public DXFLine(DXFModel parent)
            : base(parent)
        {
            this.Type = EntityType.Line;
            this.IsReal = true;
        }

        /// <summary> A move from start to end that draws nothing. </summary>
        public DXFLine(DXFModel parent, Point start, Point end)
            : this(parent)
        {
            this.StartP = start;
            this.EndP = end;
            this.IsReal = false;
        }

        protected override void ReadProperty(int code, double value)
        {
            switch (code)
            {
                case 10: this.StartP.X = value; break;
                case 20: this.StartP.Y = value; break;
                case 11: this.EndP.X = value; break;
                case 21: this.EndP.Y = value; break;
            }
        }

        public override void Render(DrawingContext dc, StreamGeometryContext ctx)
        {
            ctx.BeginFigure(this.IsReverse ? this.EndP : this.StartP, false, false);
            ctx.LineTo(this.IsReverse ? this.StartP : this.EndP, true, false);
        }
    }
}
