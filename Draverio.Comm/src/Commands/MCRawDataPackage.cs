/*
 * Empty abstract CommPackage type for raw payloads that MCUsbCmdHandleRegPackage wraps.
 */
using Draverio.Common;
using Draverio.Common.Comm.MotionControls;

namespace Draverio.Comm.Commands
{
    public abstract class MCRawDataPackage : CommPackage
    {
    }
}
