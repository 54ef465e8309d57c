/*
 * Closes a USB binary transfer with a 6-byte payload: a 16-bit packet number and a 4-byte
 * checksum. The WithCRC subclass appends the Crc bytes after them, and both classes expect an
 * 11-byte reply.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class IapBinPackageUsbEnd : F0F1F2Package
    {
        private int packnum;
        private int checksum;
        private byte[] crc;

        public override byte HandleCode
        {
            get { return 0x17; }
        }

        public override int SizeOfWrite
        {
            get { return 14; }
        }

        public override int SizeOfRead
        {
            get { return 11; }
        }

        public int PackNum
        {
            get { return packnum; }
            set { packnum = value; }
        }

        public int CheckSum
        {
            get { return checksum; }
            set { checksum = value; }
        }

        public byte[] Crc
        {
            get { return crc; }
            set { crc = value; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            CommByteWriter.WriteShort(data, start, (short)packnum);
            // The checksum follows the packet number and fills bytes 2–5.
            CommByteWriter.WriteInt(data, start + 2, checksum);
        }
    }

    /// <summary>
    /// Reuses the base layout, then copies Crc to offset 6. SizeOfWrite 16 leaves room for exactly
    /// two Crc bytes, and Crc must be set or Array.Copy throws.
    /// </summary>
    public class IapBinPackageUsbEndWithCRC : IapBinPackageUsbEnd
    {
        public override int SizeOfWrite
        {
            get { return 16; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            base._Write(data, start, count);
            Array.Copy(Crc, 0, data, start + 6, Crc.Length);
        }
    }
}
