/*
 * Two modes, BasePoint then MoveVector, with default values 0 and 1.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_MoveStepMode
    {
      BasePoint, MoveVector
    }
}
