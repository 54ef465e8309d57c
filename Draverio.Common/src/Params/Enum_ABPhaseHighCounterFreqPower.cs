/*
 * A/B phase frequency multipliers; 1 << value gives the named factor, e.g. Four is 1 << 2.
 */
namespace Draverio.Common.Params
{
    public enum Enum_ABPhaseHighCounterFreqPower
    {
        One = 0,
        Two = 1,
        Four = 2
    }
}
