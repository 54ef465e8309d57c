/*
 * Port owned by a local ports module; IsHighSpeed is settable and SupportHighSpeed reports whether
 * the port has that capability.
 */
using Draverio.Common.MotionControls.Hardwares.BaseIOs;

namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IUniversalPort : IHardwarePort
    {
        ILocalPortsModule Parent { get; }
        bool SupportHighSpeed { get; }
        bool IsHighSpeed { get; set; }
    }
}
