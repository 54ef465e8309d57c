/*
 * A text span that also names the G-code program it lies in.
 */
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Common.Mains.Finds
  {
  public interface IGProgramSegment : IFindTextSegment
    {
    IGProgram Program { get; }
    }
  }
