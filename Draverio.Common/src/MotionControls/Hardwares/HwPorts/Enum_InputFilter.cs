/*
 * Filter times double at each step: code 1 is 0.2 ms, code 10 is 102.4 ms and code 0 is 0.0 ms.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_InputFilter : int            //'filter value (N1-N2) ms0.0~ms102.4
    {
        ms0d0 = 0,
        ms0d2 = 1,
        ms0d4 = 2,
        ms0d8 = 3,
        ms1d6 = 4,
        ms3d2 = 5,
        ms6d4 = 6,
        ms12d8 = 7,
        ms25d6 = 8,
        ms51d2 = 9,
        ms102d4 = 10,
    }
}
