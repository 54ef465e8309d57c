/*
 * Sends an 18-byte payload: 12 fresh random bytes, the binary's size as a 4-byte int, and the
 * device identify code cut to 16 bits.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;
using System.Security.Cryptography;

namespace Draverio.Comm.Commands.Downloads
{
    public class IapDesKeyPackage : F0F1F2Package
    {
        private IDevice dev;
        private int sizeofbin;

        public override byte HandleCode
        {
            get { return 0x11; }
        }

        public override int SizeOfWrite
        {
            get { return 26; }
        }

        #region 属性

        public IDevice Dev
        {
            get { return dev; }
            set { dev = value; }
        }

        public int SizeOfBin
        {
            get { return sizeofbin; }
            set { sizeofbin = value; }
        }

        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            byte[] key = new byte[12];
            // New bytes are drawn from the cryptographic generator on every write and are not
            // kept, so this object cannot report which key was sent.
            using (RNGCryptoServiceProvider r = new RNGCryptoServiceProvider()) r.GetBytes(key);
            Array.Copy(key, 0, data, start, key.Length);
            CommByteWriter.WriteInt(data, start + 12, sizeofbin);
            CommByteWriter.WriteShort(data, start + 16, (short)dev.IdentifyCode);
        }
    }
}
