/*
 * Two modes, Power and ControlPoint, with default values 0 and 1.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_BezierStepMode
    {
        Power, ControlPoint
    }
}
