/*
 * Sends raw icon bytes as the whole payload of an F0F1F2Package. The icon starts as an empty
 * array, so an unset icon gives an empty payload.
 */
using Draverio.Common.Comm;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPlcIconPackage : F0F1F2Package
    {
        private byte[] icondata;

        public DownloadPlcIconPackage()
        {
            icondata = new byte[0];
        }

        public override byte HandleCode
        {
            get { return 0x80; }
        }

        #region 属性

        public byte[] IconData
        {
            get { return icondata; }
            set { icondata = value; }
        }

        #endregion

        public override int SizeOfWrite
        {
            // This is 8 more than the icon length; for example, a 64-byte icon gives 72.
            get { return 8 + icondata.Length; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            Array.Copy(icondata, 0, data, start, icondata.Length);
        }
    }
}
