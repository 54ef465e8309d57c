/*
 * Wrapper that carries one pulse input mode value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IPulseInputMode
    {
        Enum_PulseInputMode E { get; }
    }
}
