/*
 * Announces a one-step download by sending the lengths and CRCs of the program, XML and config
 * parts under handle 0x2E.
 */
namespace Draverio.Comm.Commands.Downloads
{
    using System;
    public class OneStepDownloadStart : F0F1F2Package
    {
        private int programlength = 0;
        private byte[] programcrc = null;
        private int xmllength = 0;
        private byte[] xmlcrc = null;
        private int configlength = 0;
        private byte[] configcrc = null;

        public override byte HandleCode { get { return 0x2E; } }
        public override int SizeOfWrite { get { return 26; } }

        public int ProgramLength { get { return this.programlength; } set { this.programlength = value; } }

        public byte[] ProgramCRC { get { return this.programcrc; } set { this.programcrc = value; } }

        public int XmlLength { get { return this.xmllength; } set { this.xmllength = value; } }

        public byte[] XmlCRC { get { return this.xmlcrc; } set { this.xmlcrc = value; } }

        public int ConfigLength { get { return this.configlength; } set { this.configlength = value; } }

        public byte[] ConfigCRC { get { return this.configcrc; } set { this.configcrc = value; } }

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // Layout: program length at 0 with its CRC at 4, XML length at 6 with its CRC at 10,
            // config length at 12 with its CRC at 16, for 18 bytes written. Only the first two
            // bytes of each CRC array are copied. Each array must be non-null and hold at least
            // two bytes, or Array.Copy throws.
            CommByteWriter.WriteInt(_data, _start, this.ProgramLength);
            Array.Copy(this.ProgramCRC, 0, _data, _start + 4, 2);
            CommByteWriter.WriteInt(_data, _start + 6, this.XmlLength);
            Array.Copy(this.XmlCRC, 0, _data, _start + 10, 2);
            CommByteWriter.WriteInt(_data, _start + 12, this.ConfigLength);
            Array.Copy(this.ConfigCRC, 0, _data, _start + 16, 2);
        }
    }
}
