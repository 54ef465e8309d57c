/*
 * Configures a motion-control package with an empty write header and MCCommDefines.CMD_UP_OK as
 * its read header. The constructor clears isneedtowrite.
 */
using Draverio.Common.Comm.MotionControls;

namespace Draverio.Comm.Commands.Uploads.MotionControls
{
    public class MCUploadEnd : MCPackage
    {
        /// <summary>
        /// 构造
        /// </summary>
        public MCUploadEnd()
        {
            this.isneedtowrite = false;
        }

        protected override byte[] WriteHeader
        {
            get
            {
                return new byte[0];
            }
        }

        protected override byte[] ReadHeader
        {
            get
            {
                return MCCommDefines.CMD_UP_OK;
            }
        }


    }
}
