/*
 * Axis states as single-bit values from 0x0001 to 0x0080, so each state takes its own bit of a
 * mask.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_LadderAxisState
    {
        ErrorStop = 0x0001,
        Disabled = 0x0002,
        StandStill = 0x0004,
        Stopping = 0x0008,
        Homing = 0x0010,
        ContMotion = 0x0020,
        SyncMotion = 0x0040,
        DiscMotion = 0x0080,
    }
}
