/*
 * A text span that also names the function block it lies in.
 */
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Common.Mains.Finds
  {
  public interface IFindFuncBlockSegment : IFindTextSegment
    {
    IFuncBlock Fbk { get; }
    }
  }
