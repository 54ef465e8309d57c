/*
 * DXF entity kinds from 0 to 5; the upper-case names alias Line through Spline and share their
 * values, and Section has no alias.
 */
namespace Draverio.Common.DXF
{
    public enum EntityType
    {
        Line = 0,
        Arc = 1,
        Ellipse = 2,
        Circle = 3,
        Spline = 4,
        Section = 5,

        // The names the callers use.
        LINE = Line,
        ARC = Arc,
        ELLIPSE = Ellipse,
        CIRCLE = Circle,
        SPLINE2 = Spline,
    }
}
