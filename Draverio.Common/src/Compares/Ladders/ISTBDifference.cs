/*
 * Pairs two ISTB objects, each with an ISTBRange that names its own Stb. It also gives a
 * per-object emptiness test and a location-sync handle for either side.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISTBDifference
    {
        ISTB Stb0 { get; }
        ISTB Stb1 { get; }
        ISTBRange R0 { get; }
        ISTBRange R1 { get; }

        ISTBDifference_LocationSync CreateLocationSync(ISTB stb);
        bool IsEmpty(ISTB stb);
    }
}
