/*
 * Monitored axis quantities, numbered 0 to 3.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_LadderAxisMonitorProperty
    {
        Position = 0,
        Velocity = 1,
        Accel = 2,
        Torque = 3,
    }
}
