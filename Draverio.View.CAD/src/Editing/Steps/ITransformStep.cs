/*
 * Contract for a step that is given one ICADObject to act on through SetTarget.
 */
using Draverio.Common.CAD.Shapes;

namespace Draverio.View.CAD.Editing.Steps
{
    public interface ITransformStep
    {
      void SetTarget(ICADObject obj);
    }
}
