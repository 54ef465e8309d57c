/*
 * Axis travel kind, with linear as the zero default.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_AxisMode
    {
        linear = 0,
        rotary = 1,
    }
}
