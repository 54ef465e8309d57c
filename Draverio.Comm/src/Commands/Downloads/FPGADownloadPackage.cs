/*
 * Carries one chunk of FPGA data as a 16-bit ID followed by the chunk bytes. FPGAData stays empty
 * until it is set.
 */
using Draverio.Common.Comm;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class FPGADownloadPackage : F0F1F2Package
    {
        public FPGADownloadPackage()
        {
            fpgadata = new byte[0];
        }

        public override byte HandleCode
        {
            get { return 0x87; }
        }

        #region 属性

        private int id;
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        private byte[] fpgadata;
        public byte[] FPGAData
        {
            get { return fpgadata; }
            set { fpgadata = value; }
        }

        #endregion

        public override int SizeOfWrite
        {
            // This is 8 over the payload of 2 ID bytes plus the chunk; a 256-byte chunk gives 266.
            get { return 10 + fpgadata.Length; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            // Only the low 16 bits of ID are written.
            CommByteWriter.WriteShort(data, start, (short)id);
            Array.Copy(fpgadata, 0, data, start + 2, fpgadata.Length);
        }
    }
}
