/*
 * Axis entry kinds with explicit codes from 0 to 6.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_AxisType : int             //'AE[M]
    {
        elp = 0,
        eln = 1,
        org = 2,
        rdy = 3,
        alm = 4,
        sen = 5,
        rst = 6,
    }
}
