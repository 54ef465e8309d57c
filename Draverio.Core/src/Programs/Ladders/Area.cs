namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// Markers that Lad.Save writes before each area of a binary program and Lad.Load checks, so a
    /// stream read out of step is caught; the values stay away from small counts and lengths.
    /// </summary>
    public enum Area : ushort
    {
        Diagram = 0xAD01,
        Network = 0xAD02
    }
}
