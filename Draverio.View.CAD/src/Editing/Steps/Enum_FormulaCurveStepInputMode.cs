/*
 * Five input modes: None is 0, followed by the start and end X and Y.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_FormulaCurveStepInputMode
    {
      None, StartX, EndX, StartY, EndY
    }
}
