/*
 * Eight input modes for an arc step, numbered 0 to 7 in declaration order.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_ArcStepInputMode
    {
        StartPoint, EndPoint, AccessPoint, Center,
        ContainsAngle, RoundLength, StartShootDirection, Radius
    }
}
