/*
 * The fourteen SPD shape kinds, from lines, arcs and curves to text and images.
 */
namespace Draverio.Core.CAD.IO.Spds
{
    public enum SpdShapeType
    {
        Line,
        PolyLine,
        Cicle,
        Ellipse,
        EllipticalArc,
        Arc,
        Bezier,
        Spline,
        Sequence,
        DashLine,
        NoneOrthoArc,
        FormulaCurve,
        Text,
        Image
    }
}
