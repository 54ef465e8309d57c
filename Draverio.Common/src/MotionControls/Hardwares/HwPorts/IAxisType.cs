/*
 * Wrapper that carries one axis type value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IAxisType
    {
        Enum_AxisType E { get; }
    }
}
