/*
 * Wrapper that carries one pulse output mode value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IPulseOutputMode
    {
        Enum_PulseOutputMode E { get; }
    }
}
