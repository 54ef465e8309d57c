namespace Draverio.Common.MotionControls.GCode
{
    /// <summary>
    /// A dwell: the position holds still for the motion's time span.
    /// </summary>
    public interface IGDwellMotion : IGMotion
    {
    }
}
