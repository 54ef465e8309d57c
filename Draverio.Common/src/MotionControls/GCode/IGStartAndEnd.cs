namespace Draverio.Common.MotionControls.GCode
{
    /// <summary>
    /// A start/end marker of the program; execution runs from the first one to the next.
    /// </summary>
    public interface IGStartAndEnd : IGObject
    {
    }
}
