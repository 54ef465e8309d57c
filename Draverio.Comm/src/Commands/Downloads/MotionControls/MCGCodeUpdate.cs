/*
 * Header-only command: sends CMD_DOWN_GCODE_UPDATE with no body and matches a
 * CMD_DOWN_GCODE_UPDATE_OK reply.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using Draverio.Common.Comm.MotionControls;
    public class MCGCodeUpdate : MCPackage
    {
        protected override byte[] WriteHeader { get { return MCCommDefines.CMD_DOWN_GCODE_UPDATE; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.CMD_DOWN_GCODE_UPDATE_OK; } }
    }
}
