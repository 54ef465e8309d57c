/*
 * A text span that also names the ISt object it lies in.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IFindStSegment : IFindTextSegment
    {
    Draverio.Common.Programs.STs.ISt St { get; }
    }
  }
