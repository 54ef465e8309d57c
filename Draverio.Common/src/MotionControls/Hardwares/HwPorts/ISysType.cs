/*
 * Pairs a system signal code with its short-name value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface ISysType
    {
        Enum_SysType E { get; }
        Enum_SysXValue X { get; }
    }
}
