/*
 * Fills an 11-byte payload that describes a file for the device: its type, its length, and the
 * leading bytes of its CRC and of its header. Callers set all four properties first, since _Write
 * only copies them.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadCheckPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get { return 0x2B; }
        }

        public override int SizeOfWrite
        {
            // 19 is 8 more than the 11 payload bytes that _Write fills.
            get { return 19; }
        }

        #region 属性

        private byte filetype;
        public byte FileType
        {
            get { return filetype; }
            set { filetype = value; }
        }

        private int filelength;
        public int FileLength
        {
            get { return filelength; }
            set { filelength = value; }
        }

        private byte[] filecrc;
        public byte[] FileCrc
        {
            get { return filecrc; }
            set { filecrc = value; }
        }

        private byte[] filehead;
        public byte[] FileHead
        {
            get { return filehead; }
            set { filehead = value; }
        }
        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            data[start] = filetype;
            CommByteWriter.WriteInt(data, start + 1, filelength);
            // Only the first two CRC bytes and the first four header bytes are sent. Shorter
            // arrays make Array.Copy throw.
            Array.Copy(filecrc, 0, data, start + 5, 2);
            Array.Copy(filehead, 0, data, start + 7, 4);
        }
    }
}
