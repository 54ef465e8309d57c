/*
 * Two modes for a rotate step: BasePoint is 0 and RotateAngle is 1.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_RotateStepMode
    {
      BasePoint, RotateAngle
    }
}
