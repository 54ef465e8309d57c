/*
 * Tool shape described by a 3D size and a center point.
 */
using System.Windows.Media.Media3D;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGKnife
    {
        Size3D Size { get; }
        Point3D Center { get; }
    }
}
