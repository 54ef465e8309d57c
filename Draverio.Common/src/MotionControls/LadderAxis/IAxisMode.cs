/*
 * Wrapper that carries one axis mode value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface IAxisMode
    {
        Enum_AxisMode E { get; }
    }
}
