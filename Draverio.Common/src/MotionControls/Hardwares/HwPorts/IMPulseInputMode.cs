/*
 * Wrapper that carries one M pulse input mode value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IMPulseInputMode
    {
        Enum_MPulseInputMode E { get; }
    }
}
