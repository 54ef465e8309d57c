/*
 * Six modes for a polygon step, numbered 0 to 5 by default.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_PolygonStepMode
    {
        EdgeNumber, Center, VertexOrEdgeHitRadius, Radius, EdgeStart, EdgeEnd
    }
}
