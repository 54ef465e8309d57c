/*
 * Two poles, plus capitalized aliases that share the values 0 and 1.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_Pole
    {
        pos = 0,
        neg = 1,
        Pos = pos,
        Neg = neg,
    }
}
