// Stand-in for AvalonEdit's BackgroundGeometryBuilder (ICSharpCode.AvalonEdit.Rendering), which no
// package registry here serves for WPF: it turns document ranges into a geometry in viewport
// coordinates, one closed figure per visual line a range covers, for layers to fill or outline.
// Own code, written from what the editor parts call.
using System;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public sealed class BackgroundGeometryBuilder
    {
        private readonly PathGeometry geometry = new PathGeometry();

        /// <summary>Puts the edges on the middle of pixels, so that a 1-pixel pen draws sharp.</summary>
        public bool AlignToMiddleOfPixels { get; set; }

        /// <summary>Whether a range that goes on past a line's end covers the rest of the line.</summary>
        public bool ExtendToFullWidthAtLineEnd { get; set; }

        public double CornerRadius { get; set; }

        public void AddSegment(TextView textView, ISegment segment)
        {
            this.AddSegment(textView, segment, this.ExtendToFullWidthAtLineEnd);
        }

        public void AddSegment(TextView textView, ISegment segment, bool extendToFullWidthAtLineEnd)
        {
            foreach (Rect rect in textView.GetRectsForSegment(segment, extendToFullWidthAtLineEnd))
                this.AddRectangle(rect);
        }

        /// <summary>The figures added so far; an empty geometry when none was.</summary>
        public Geometry CreateGeometry()
        {
            return this.geometry;
        }

        private void AddRectangle(Rect r)
        {
            double left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom;
            if (this.AlignToMiddleOfPixels)
            {
                left = Math.Floor(left) + 0.5;
                top = Math.Floor(top) + 0.5;
                right = Math.Floor(right) + 0.5;
                bottom = Math.Floor(bottom) + 0.5;
            }
            double radius = Math.Max(0, Math.Min(this.CornerRadius, Math.Min(right - left, bottom - top) / 2));
            var figure = new PathFigure { StartPoint = new Point(left + radius, top), IsClosed = true, IsFilled = true };
            this.Corner(figure, new Point(right - radius, top), new Point(right, top + radius), radius);
            this.Corner(figure, new Point(right, bottom - radius), new Point(right - radius, bottom), radius);
            this.Corner(figure, new Point(left + radius, bottom), new Point(left, bottom - radius), radius);
            this.Corner(figure, new Point(left, top + radius), new Point(left + radius, top), radius);
            this.geometry.Figures.Add(figure);
        }

        /// <summary>An edge to lineEnd, then (when rounded) a quarter arc to arcEnd.</summary>
        private void Corner(PathFigure figure, Point lineEnd, Point arcEnd, double radius)
        {
            figure.Segments.Add(new LineSegment(lineEnd, true));
            if (radius > 0)
                figure.Segments.Add(new ArcSegment(arcEnd, new Size(radius, radius), 0, false, SweepDirection.Clockwise, true));
        }
    }
}
