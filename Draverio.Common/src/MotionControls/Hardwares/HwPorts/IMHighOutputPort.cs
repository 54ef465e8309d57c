/*
 * High output settings: an enable flag, pulse input and output modes, doubling, a pulse equivalent
 * and a command direction flag.
 */
using System;

namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IMHighOutputPort
    {
        Boolean IsEnable { get; set; }
        IMPulseInputMode PulseInputMode { get; set; }
        IPulseOutputMode PulseOutputMode { get; set; }
        int Doubling { get; set; }
        double PulseEquivalent { get; set; }
        Boolean CmdDir { get; set; }
    }
}
