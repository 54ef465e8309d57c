/*
 * Six high counter input types, numbered 0 through 5 in declaration order.
 */
namespace Draverio.Common.Params
{
    public enum Enum_HighCounter
    {
        SinglePhase = 0,
        DirectedSinglePhase = 1,
        SinglePhaseDoubleOutput = 2,
        ABPhase = 3,
        ABZPhase = 4,
        InternalClock = 5
    }
}
