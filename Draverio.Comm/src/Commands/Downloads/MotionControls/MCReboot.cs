/*
 * Header-only command: sends CMD_DOWN_REBOOT with no body and matches a CMD_DOWN_REBOOT_OK reply.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using Draverio.Common.Comm.MotionControls;
    public class MCReboot : MCPackage
    {
        protected override byte[] WriteHeader { get { return MCCommDefines.CMD_DOWN_REBOOT; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.CMD_DOWN_REBOOT_OK; } }
    }
}
