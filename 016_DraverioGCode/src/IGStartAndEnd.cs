using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode
{
    /// <summary>
    /// A % line. Between the first two of them lies the part of the program that runs.
    /// </summary>
    public interface IGStartAndEnd : IGObject
    {
    }
}
