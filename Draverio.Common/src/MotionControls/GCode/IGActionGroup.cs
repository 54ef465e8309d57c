/*
 * Declares a G-code object that is a list of actions, executed as a whole against an IGExecutor.
 */
using System;
using Draverio.Common.Collection;
namespace Draverio.Common.MotionControls.GCode
{
  public interface IGActionGroup : IGObject, IEquatable<IGObject>, IDisposable, IQList<IGAction>
  {
    void Execute(IGExecutor exe);
  }
}
