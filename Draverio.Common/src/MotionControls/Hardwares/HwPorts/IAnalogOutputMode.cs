/*
 * Wrapper that carries one analog output mode value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IAnalogOutputMode
    {
        Enum_AnalogOutputMode E { get; }
    }
}
