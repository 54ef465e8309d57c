/*
 * Sends the device identify code, cut to 16 bits, as a 2-byte payload; SizeOfWrite 10 is 8 over
 * that payload. Dev must be set before writing, or _Write throws.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    public class IapBinFinPackage : F0F1F2Package
    {
        private IDevice dev;

        public override byte HandleCode
        {
            get { return 0x13; }
        }

        public override int SizeOfWrite
        {
            get { return 10; }
        }

        #region 属性

        public IDevice Dev
        {
            get { return dev; }
            set { dev = value; }
        }

        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            CommByteWriter.WriteShort(data, start, (short)dev.IdentifyCode);
        }
    }
}
