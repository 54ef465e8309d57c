/*
 * Four modes for a line step, numbered 0 to 3 by default.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_LineStepMode
    {
      StartPoint, EndPoint,
      ParallelAxisStartPoint,
      ParallelAxisEndPoint
    }
}
