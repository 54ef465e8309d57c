/*
 * A list of input items tied to an origin ladder unit type.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.GXWorks3;

public interface IGXW3UnitInputor : IQList<IGXW3UnitInputItem>
{
    ILadUnitType OriginType { get; }
}
