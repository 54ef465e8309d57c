/*
 * A receive-only package: clearing isneedtowrite and supplying an empty write header leaves it
 * matching only a CMD_DOWN_OK reply.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using Draverio.Common.Comm.MotionControls;
    public class MCDownloadEnd : MCPackage
    {
        public MCDownloadEnd()
        {
            this.isneedtowrite = false;
        }

        protected override byte[] WriteHeader { get { return new byte[] { }; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.CMD_DOWN_OK; } }
    }
}
