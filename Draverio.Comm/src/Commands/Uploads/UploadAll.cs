/*
 * Receives a whole upload in one reply into a 0x12000-byte buffer. Read takes a length from the
 * reply's first four bytes; the complete reply is that length plus 8. The payload CRC, starting at
 * offset 8, is checked against the bytes at offset 4. A reply of 60000 bytes or more that falls
 * short of RequireLength is stored without the CRC check, leaving ReadLength below RequireLength.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using System;
using System.Linq;

namespace Draverio.Comm.Commands.Uploads
{
    /// <summary>
    /// 一次性上传通讯指令
    /// </summary>
    public class UploadAll : F0F1F2Package
    {
        private byte handlecode;
        private byte[] data;
        private int requirelength;
        private int readlength;

        /// <summary>
        /// 构造
        /// </summary>
        public UploadAll(byte _handlecode)
        {
            handlecode = _handlecode;
            // 0x12000 is 73728 bytes; both copies in Read are capped at this size.
            data = new byte[0x12000];
        }

        public override byte HandleCode
        {
            get
            {
                return handlecode;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
        }

        public int RequireLength
        {
            get
            {
                return requirelength;
            }
        }

        public int ReadLength
        {
            get
            {
                return readlength;
            }
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            if(start + count < 4)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            int len;
            unsafe
            {
                fixed (byte* pdata = &data[0])
                {
                    // Reads the first four bytes of the array as a native-order int. On a
                    // little-endian machine, bytes 10 00 00 00 give 16, so RequireLength becomes
                    // 24.
                    len = *((int*)pdata);
                }
            }
            requirelength = len + 8;
            // A large reply that is still incomplete is kept as a partial result and returns
            // success without the CRC check.
            if(count >= 60000 && requirelength > count)
            {
                readlength = Math.Min(count, this.data.Length);
                Array.Copy(data, start, this.data, 0, readlength);
                return null;
            }
            if(count < requirelength)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            // The CRC covers len bytes from offset 8 and is compared with the value stored at
            // offset 4.
            if (!CRC16.CheckCRC(data, 8, len, data, 4))
            {
                return new CommError(Enum_CommError.CheckCRC_Error);
            }
            // A longer reply is cut off at the buffer size, so ReadLength never exceeds 73728.
            readlength = Math.Min(count, this.data.Length);
            Array.Copy(data, start, this.data, 0, readlength);
            return null;
        }
    }
}
