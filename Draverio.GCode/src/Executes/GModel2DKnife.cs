using Draverio.Common.MotionControls.GCode;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The tool of a route simulation whose outline is the 2D segments of a model builder; its
    /// size and center are those of the segments' bounding box (flat, no height).
    /// </summary>
    public class GModel2DKnife : IGModel2DKnife
    {
        public IGModel2DBuilder ModelBuilder { get; set; }
        public Size3D Size { get { Rect r = Bounds(ModelBuilder); return new Size3D(r.Width, r.Height, 0); } }
        public Point3D Center { get { Rect r = Bounds(ModelBuilder); return new Point3D(r.X + r.Width / 2, r.Y + r.Height / 2, 0); } }

        /// <summary>
        /// The box around every segment of the builder; empty size when there is none.
        /// </summary>
        internal static Rect Bounds(IGModel2DBuilder builder)
        {
            Rect r = Rect.Empty;
            int count = builder?.GetSegmentCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                builder.GetSegment(i, out Point p0, out Point p1);
                r.Union(p0);
                r.Union(p1);
            }
            return r.IsEmpty ? new Rect() : r;
        }
    }
}
