/*
 * Two modes for a scale step: BasePoint is 0 and ScaleFactor is 1.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_ScaleStepMode
    {
      BasePoint, ScaleFactor
    }
}
