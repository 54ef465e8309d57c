using Draverio.Common.MotionControls.GCode;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The stock of a route simulation whose outline is the 2D segments of a model builder; its
    /// box and center are those of the segments' bounding box (flat, no height).
    /// </summary>
    public class GModel2DMaterial : IGModel2DMaterial
    {
        public IGModel2DBuilder ModelBuilder { get; set; }
        public Rect3D Location { get { Rect r = GModel2DKnife.Bounds(ModelBuilder); return new Rect3D(r.X, r.Y, 0, r.Width, r.Height, 0); } }
        public Point3D Center { get { Rect r = GModel2DKnife.Bounds(ModelBuilder); return new Point3D(r.X + r.Width / 2, r.Y + r.Height / 2, 0); } }
    }
}
