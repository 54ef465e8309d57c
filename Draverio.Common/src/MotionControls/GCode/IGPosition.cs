/*
 * Mutable position with six double coordinates, X, Y, Z and A, B, C, used for motion endpoints and
 * sampled points.
 */
using Point2 = System.Windows.Point;
using Point = System.Windows.Media.Media3D.Point3D;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGPosition
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double A { get; set; }
        double B { get; set; }
        double C { get; set; }
    }
}
