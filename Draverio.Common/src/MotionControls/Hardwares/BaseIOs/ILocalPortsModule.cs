/*
 * Local module that owns ports, with clear and reset calls split between inputs and outputs, and
 * an index lookup for a port.
 */
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.Hardwares.BaseIOs
{
    public interface ILocalPortsModule : ILocalModule
    {
        IEnumerable<IHardwarePort> Ports { get; }
        void ClearInput();
        void ClearOutput();
        void ResetInput();
        void ResetOutput();

        int IndexOf(IHardwarePort port);
    }
}
