/*
 * Pulse input modes used by IMHighOutputPort; Null is the zero default.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_MPulseInputMode
    {
        Null = 0,
        cwccw = 1,
        ab = 2,
        digital = 3,
    }
}
