/*
 * A text span in a ladder unit type, with a settable unit type and an IsDescription flag.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Mains.Finds
  {
  public interface IUnitTypeTextSegment : IFindTextSegment
    {
    ILadUnitType UnitType { get; set; }
    bool IsDescription { get; set; }
    }
  }
