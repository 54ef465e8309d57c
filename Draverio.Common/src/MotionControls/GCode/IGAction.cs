/*
 * Declares an executable G-code object holding an Enum_GAction and an IGObject, run through
 * Execute against an IGExecutor.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
  public interface IGAction : IGObject, IEquatable<IGObject>, IDisposable
  {
    Enum_GAction E { get; set; }
    IGObject V { get; set; }
    void Execute(IGExecutor exe);
  }
}
