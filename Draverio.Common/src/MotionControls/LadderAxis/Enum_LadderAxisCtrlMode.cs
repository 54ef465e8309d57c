/*
 * Axis target mode: Absolute is zero and Relative is one.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_LadderAxisCtrlMode
    {
        Absolute = 0,
        Relative = 1,
    }
}
