/*
 * Analog output port with an enable flag, an output mode and integer low and high limits.
 */
using System;

namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IAnalogOutputPort : IHardwarePort
    {
        Boolean IsEnable { get; set; }
        IAnalogOutputMode Mode { get; set; }
        int LimitLow { get; set; }
        int LimitHigh { get; set; }
    }
}
