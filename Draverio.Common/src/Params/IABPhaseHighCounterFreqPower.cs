namespace Draverio.Common.Params
{
    /// <summary>
    /// Provide the ABPhase Frequency Power all status of counter's task
    /// </summary>
    public interface IABPhaseHighCounterFreqPower
    {
        /// <summary>
        /// Multiplier value this choice stands for.
        /// </summary>
        Enum_ABPhaseHighCounterFreqPower E { get; }
    }
}
