namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_PulseInputMode
    {
        cp = 0,
        cpdir = 1,
        ab = 2,
        DoubleDirection = 3,
    }
}
