/*
 * Sends icon bytes in a self-framed packet instead of the F0F1F2Package format: a 0xFA lead byte,
 * the icon, then a CRC16. The device's short reply is decoded into success, a CRC error or a
 * timeout.
 */
using Draverio.Common.Comm;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadExtIconPackage : CommPackage
    {
        private byte[] icondata;

        public DownloadExtIconPackage()
        { 
            icondata = new byte[0];
        }

        #region 属性

        public byte[] IconData
        {
            get { return icondata; }
            set { icondata = value; }
        }

        #endregion

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            // The lead byte plus two CRC bytes are added to the icon. A 4-byte icon gives nwrite
            // 7, with the CRC taken over bytes 0–4 and stored at 5–6.
            nwrite = 3 + icondata.Length;
            data[start] = 0xFA;
            Array.Copy(icondata, 0, data, 1, icondata.Length);
            CRC16.WriteCRC(data, 0, nwrite - 2, data, nwrite - 2);
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            if (count == 2 && data[0] == 0xFA && data[1] == 0x20) return null;
            if (count == 1 && data[0] == 0x22) return new CommError(Common.Comm.Enum_CommError.CrcError);
            return new CommError(Common.Comm.Enum_CommError.ReceiveTimeOut);
        }
    }
}
