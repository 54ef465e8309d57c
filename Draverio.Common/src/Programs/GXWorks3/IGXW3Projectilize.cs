/*
 * Gives the ladder cores of a project and the preferred width and height for each ladder unit, and
 * rebuilds a ladder net.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.GXWorks3;

public interface IGXW3Projectilize
{
    IEnumerable<IGXW3LadCore> Lads { get; }
    int GetPreferredWidth(ILadUnit ladUnit);
    int GetPreferredHeight(ILadUnit ladUnit);
    void Rebuild(ILadNet ladNet);
}
