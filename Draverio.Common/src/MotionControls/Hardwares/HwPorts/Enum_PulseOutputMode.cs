/*
 * Pulse output modes for high-speed outputs, with digital as the zero default.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_PulseOutputMode
    {
        digital = 0,
        cpdir = 1,
        cwccw = 2,
        ab = 3,
        Pulse = 4,
        SignDoubleDir = 5,
    }
}
