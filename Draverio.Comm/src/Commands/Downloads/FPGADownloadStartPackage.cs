/*
 * Opens an FPGA transfer by sending only the length of FPGAData as a 4-byte int. The data bytes
 * themselves are not part of this payload.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands.Downloads
{
    public class FPGADownloadStartPackage : F0F1F2Package
    {
        public FPGADownloadStartPackage()
        {
            fpgadata = new byte[0];
        }

        public override byte HandleCode
        {
            get { return 0x86; }
        }

        #region 属性

        private byte[] fpgadata;
        public byte[] FPGAData
        {
            get { return fpgadata; }
            set { fpgadata = value; }
        }

        #endregion

        public override int SizeOfWrite
        {
            // This is 8 over the 4 length bytes. With FPGAData left empty, the length sent is 0.
            get { return 12; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            CommByteWriter.WriteInt(data, start, fpgadata.Length);
        }
    }
}
