using Draverio.Common.MotionControls.GCode;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The stock of a route simulation whose shape is a cube: its box and center.
    /// </summary>
    public class GCubeMaterial : IGMaterial
    {
        public Rect3D Location { get; set; }
        public Point3D Center { get; set; }
    }
}
