/*
 * A text span as a start and a count, which the segment interfaces here extend.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IFindTextSegment
    {
    int Start { get; }
    int Count { get; }
    }
  }
