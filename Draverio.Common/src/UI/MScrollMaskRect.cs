using System;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    /// <summary>
    /// One rect of an <see cref="MScrollMask"/>: a cover in BackgroundColor that is swept away
    /// along FlowDirection at FlowVelocity (units per second), with a soft front FlowBandwidth
    /// wide. SpendMS is the time spent so far; at MaxMS the rect is fully uncovered.
    /// </summary>
    public class MScrollMaskRect : DrawingVisual
    {
        private Rect rect = Rect.Empty;
        private int spendms;
        private double flowvelocity = 1200;
        private double flowbandwidth = 400;
        private Color backgroundcolor = System.Windows.Media.Colors.White;
        private MScrollFlowDirection flowdirection = MScrollFlowDirection.LeftToRight;

        public Rect Rect
        {
            get { return rect; }
            set { rect = value; Render(); }
        }

        public int SpendMS
        {
            get { return spendms; }
            set { spendms = value; Render(); }
        }

        /// <summary>
        /// The time the front needs to cross the rect and leave it with the band behind it.
        /// </summary>
        public int MaxMS
        {
            get
            {
                if (rect.IsEmpty || flowvelocity <= 0) return 0;
                return (int)Math.Ceiling((GetLength() + flowbandwidth) * 1000 / flowvelocity);
            }
        }

        public double FlowVelocity
        {
            get { return flowvelocity; }
            set { flowvelocity = value; Render(); }
        }

        public double FlowBandwidth
        {
            get { return flowbandwidth; }
            set { flowbandwidth = value; Render(); }
        }

        public Color BackgroundColor
        {
            get { return backgroundcolor; }
            set { backgroundcolor = value; Render(); }
        }

        public MScrollFlowDirection FlowDirection
        {
            get { return flowdirection; }
            set { flowdirection = value; Render(); }
        }

        private bool IsHorizontal
        {
            get { return flowdirection == MScrollFlowDirection.LeftToRight || flowdirection == MScrollFlowDirection.RightToLeft; }
        }

        private double GetLength()
        {
            return IsHorizontal ? rect.Width : rect.Height;
        }

        protected void Render()
        {
            using (DrawingContext ctx = RenderOpen())
            {
                UpdateRender(ctx);
            }
        }

        /// <summary>
        /// Redraws at the current rect and time, for a mask that moved its rects.
        /// </summary>
        public void UpdateRender()
        {
            Render();
        }

        /// <summary>
        /// Draws the part not yet swept: the band (clear to solid) behind the front, then the
        /// solid cover up to the far end.
        /// </summary>
        protected virtual void UpdateRender(DrawingContext ctx)
        {
            if (rect.IsEmpty || spendms >= MaxMS) return;
            double length = GetLength();
            double front = spendms * flowvelocity / 1000;
            double bandstart = Math.Max(0, front - flowbandwidth);
            if (bandstart >= length) return;
            Color clear = Color.FromArgb(0, backgroundcolor.R, backgroundcolor.G, backgroundcolor.B);
            double bandend = Math.Min(length, front);
            if (bandend > bandstart)
            {
                double c0 = (bandstart - (front - flowbandwidth)) / flowbandwidth;
                Color from = Color.FromArgb((byte)(255 * Math.Max(0, Math.Min(1, c0))), backgroundcolor.R, backgroundcolor.G, backgroundcolor.B);
                var band = new LinearGradientBrush(from, backgroundcolor, IsHorizontal ? 0 : 90);
                if (flowdirection == MScrollFlowDirection.RightToLeft || flowdirection == MScrollFlowDirection.DownToUp)
                    band = new LinearGradientBrush(backgroundcolor, from, IsHorizontal ? 0 : 90);
                ctx.DrawRectangle(band, null, GetPart(bandstart, bandend));
            }
            if (front < length)
                ctx.DrawRectangle(new SolidColorBrush(backgroundcolor), null, GetPart(Math.Max(0, front), length));
        }

        /// <summary>
        /// The part of the rect from a to b, counted along the flow from its starting edge.
        /// </summary>
        private Rect GetPart(double a, double b)
        {
            switch (flowdirection)
            {
                case MScrollFlowDirection.RightToLeft: return new Rect(rect.Right - b, rect.Y, b - a, rect.Height);
                case MScrollFlowDirection.UpToDown: return new Rect(rect.X, rect.Y + a, rect.Width, b - a);
                case MScrollFlowDirection.DownToUp: return new Rect(rect.X, rect.Bottom - b, rect.Width, b - a);
                default: return new Rect(rect.X + a, rect.Y, b - a, rect.Height);
            }
        }
    }
}
