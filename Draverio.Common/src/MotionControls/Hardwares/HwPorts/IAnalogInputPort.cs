/*
 * Analog input: it has every analog output setting plus an integer Sample.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IAnalogInputPort : IAnalogOutputPort
    {
        int Sample { get; set; }
    }
}
