namespace Draverio.Common.Params
{
    /// <summary>
    /// AB phase counter with a Z (index) input.
    /// </summary>
    public interface IABZPhaseHighCounter : IHighCounter
    {
    }
}
