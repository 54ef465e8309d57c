/*
 * High-speed input with a pulse input mode and a doubling factor.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IHighInputPort : IInputPort
    {
        IPulseInputMode Mode { get; set; }
        int Doubling { get; set; }
    }
}     
