/*
 * Motion curve profile codes from zero to two.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_CurveType
    {
        T0 = 0,
        T1 = 1,
        S2 = 2,
    }
}
