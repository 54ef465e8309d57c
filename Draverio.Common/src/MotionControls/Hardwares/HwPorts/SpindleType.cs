/*
 * Spindle control kind and its short name, one member each.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_SpindleType    //'AE[N]
    {
        spindle_ctrl = 0,
    }

    public enum Enum_SpindleXValue
    {
        SP
    }
}
