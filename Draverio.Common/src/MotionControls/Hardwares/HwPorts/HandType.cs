/*
 * Codes 0 to 5 select axes 0 to 5, and codes 6 to 8 select factors 1, 10 and 100; Enum_HandXValue
 * lists short names in the same order.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_HandType : int             //'HE[M]
    {
        axis0_cs = 0,
        axis1_cs = 1,
        axis2_cs = 2,
        axis3_cs = 3,
        axis4_cs = 4,
        axis5_cs = 5,
        x1_factor = 6,
        x10_factor = 7,
        x100_factor = 8,
    }

    public enum Enum_HandXValue : int
    {
        CS0,
        CS1,
        CS2,
        CS3,
        CS4,
        CS5,
        XF1,
        XF10,
        XF100,
    }
}
