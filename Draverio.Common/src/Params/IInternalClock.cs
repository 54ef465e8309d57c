namespace Draverio.Common.Params
{
    /// <summary>
    /// A high-speed counter that counts the internal clock.
    /// </summary>
    public interface IInternalClock : IHighCounter
    {
    }
}
