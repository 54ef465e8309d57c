/*
 * Seven input modes for a circle step, numbered 0 to 6 by default.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_CircleStepInputMode
    {
        FirstPoint, AxisPoint, AccessPoint0, AccessPoint1,
        Center, Radius, Diameter
    }
}
