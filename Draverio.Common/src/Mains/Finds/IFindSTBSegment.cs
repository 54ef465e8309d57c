/*
 * A text span that also names the STB object it lies in.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Mains.Finds
  {
  public interface IFindSTBSegment : IFindTextSegment
    {
    ISTB STB { get; }
    }
  }
