/*
 * Header-only command: sends CMD_DOWN_GCODE_DELETE with no body and matches a
 * CMD_DOWN_GCODE_DELETE_OK reply.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using Draverio.Common.Comm.MotionControls;
    public class MCGCodeDelete : MCPackage
    {
        protected override byte[] WriteHeader { get { return MCCommDefines.CMD_DOWN_GCODE_DELETE; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.CMD_DOWN_GCODE_DELETE_OK; } }
    }
}
