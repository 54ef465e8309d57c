/*
 * Workpiece given by a 3D bounding box and a center point.
 */
using System.Windows.Media.Media3D;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGMaterial
    {
        Rect3D Location { get; }
        Point3D Center { get; }
    }
}
