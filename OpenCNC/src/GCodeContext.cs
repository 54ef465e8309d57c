namespace OpenCNC
{
    /// <summary>
    /// The state of one load of the grid. GCodeGridEditor makes a new one on each load; nothing
    /// reads it yet.
    /// </summary>
    public class GCodeContext
    {
    }
}
