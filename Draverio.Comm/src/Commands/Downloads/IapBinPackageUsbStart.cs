/*
 * Builds the opening frame of a USB firmware transfer. The caller sets PackNum and PackSize, and
 * _Write puts them into the payload. SizeOfRead fixes the reply at 11 bytes.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    /// <summary>
    /// Starts a USB firmware transfer with the packet count and the size of each packet.
    /// </summary>
    public class IapBinPackageUsbStart : F0F1F2Package
    {
        private int packnum;
        private int packsize;

        public override byte HandleCode
        {
            get { return 0x16; }
        }

        /// <summary>
        /// This is the same 14 as IapBinPackageUsbEnd, whose payload has the same 2 + 4 byte
        /// layout.
        /// </summary>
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

        public int PackSize
        {
            get { return packsize; }
            set { packsize = value; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            // The payload is 6 bytes: the packet count cut to 16 bits at offset 0, then the full
            // 4-byte packet size at offset 2.
            CommByteWriter.WriteShort(data, start, (short)packnum);
            CommByteWriter.WriteInt(data, start + 2, packsize);
        }
    }
}
