/*
 * Sends the device's identify code, cut to its low 16 bits, as a two-byte payload. The handle code
 * and size come from the F0F1F2Package overrides below.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadAllFinishPackage : F0F1F2Package
    {
        private IDevice dev;

        public override byte HandleCode
        {
            get { return 0x14; }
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

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // Dev must be set before writing, or this line throws.
            CommByteWriter.WriteShort(_data, _start, (short)dev.IdentifyCode);
        }
    }
}
