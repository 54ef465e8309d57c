/*
 * Sends command 0x1A carrying Enc_Key as its payload. _Write copies the key bytes unchanged at
 * start, and SizeOfWrite grows with the key: 8 bytes plus its length, so a 16-byte key gives 24.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using System;

namespace Draverio.Comm.Commands.Tools
{
    public class SetEncryptedKeyPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get
            {
                return 0x1A;
            }
        }

        public override int SizeOfWrite
        {
            get
            {
                return 8 + enc_key.Length;
            }
        }

        /// <summary>
        /// Starts empty, so SizeOfWrite is 8 until a key is set. Enc_Key must not be set to null,
        /// since SizeOfWrite and _Write both read its Length.
        /// </summary>
        private byte[] enc_key = new byte[0];

        public byte[] Enc_Key
        {
            get
            {
                return enc_key;
            }
            set
            {
                enc_key = value;
            }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            Array.Copy(enc_key, 0, data, start, enc_key.Length);
        }
    }
}
