/*
 * High-speed output with a pulse output mode and a pulse equivalent.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IHighOutputPort : IOutputPort
    {
        IPulseOutputMode Mode { get; set; }
        double PulseEquivalent { get; set; }
    }
}
