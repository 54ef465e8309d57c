/*
 * Sends a prepared byte block unchanged, with no framing or CRC, and expects no reply. The
 * constructor clears isneedtoread, and Read reports success for any input.
 */
using Draverio.Common.Comm;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackageUsb : CommPackage
    {
        private byte[] data;

        public DownloadPackageUsb()
        {
            isneedtoread = false;
        }

        #region 属性

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion

        public override ICommError Write(byte[] _data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            // A null block yields EmptyCommand and an nwrite of 0.
            if (data == null) return new CommError(Common.Comm.Enum_CommError.EmptyCommand);
            nwrite = data.Length;
            Array.Copy(data, 0, _data, start, nwrite);
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            return null;
        }
    }
}
