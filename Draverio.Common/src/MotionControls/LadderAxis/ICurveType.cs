/*
 * Wrapper that carries one curve type value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ICurveType
    {
        Enum_CurveType E { get; }
    }
}
