/*
 * Counting edges for a single phase; BothEdge's 3 equals RisingEdge | FallingEdge, and no member
 * is 0.
 */
namespace Draverio.Common.Params
{
    public enum Enum_SinglePhaseHighCounterDirection
    {
        RisingEdge = 1,
        FallingEdge = 2,
        BothEdge = 3
    }
}
