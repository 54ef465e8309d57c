/*
 * System signal codes 0 to 4, with their short names listed in the same order.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_SysType    //'AE[N]
    {
        estop = 0,
        probe = 1,
        flood = 2,
        coolant = 3,
        lube = 4,
    }

    public enum Enum_SysXValue
    {
        ESTOP,
        PROBE,
        COOLM,
        COOLF,
        LUBE,
    }
}
