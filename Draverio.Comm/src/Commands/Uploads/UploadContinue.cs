/*
 * Receives a further chunk of an upload into a 0x12000-byte buffer. The handle code, expected
 * length and isneedtowrite are all fixed at construction. Read stores the reply from offset 0 and
 * sets ReadLength. A reply shorter than RequireLength fails unless it is at least 60000 bytes, in
 * which case it is kept as a partial result.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using System;
using System.Linq;

namespace Draverio.Comm.Commands.Uploads
{
    public class UploadContinue : F0F1F2Package
    {
        private byte handlecode;
        private byte[] data;
        private int requirelength;
        private int readlength;

        /// <summary>
        /// 构造
        /// </summary>
        public UploadContinue(byte _handlecode, int _requirelength, bool _isneedtowrite)
        {
            this.handlecode = _handlecode;
            this.requirelength = _requirelength;
            this.isneedtowrite = _isneedtowrite;
            this.data = new byte[0x12000];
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
                return this.data;
            }
        }

        public int RequireLength
        {
            get
            {
                return this.requirelength;
            }
        }

        public int ReadLength
        {
            get
            {
                return this.readlength;
            }
        }

        /// <summary>
        /// 接收
        /// </summary>
        public override ICommError Read(byte[] data, int start, int count)
        {
            // This copy places bytes at offset start of the buffer and runs before any length
            // check, so the buffer is already changed even when Read returns an error. The copies
            // below then overwrite from offset 0.
            Array.Copy(data, start, this.data, start, Math.Min(count, this.data.Length - start));
            // A large reply that is still short of requirelength returns success, leaving
            // ReadLength below RequireLength.
            if (count >= 60000 && requirelength > count)
            {
                readlength = Math.Min(count, this.data.Length);
                Array.Copy(data, start, this.data, 0, readlength);
                return null;
            }
            if (count < this.requirelength)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            // Capped at the buffer size: an 80000-byte reply keeps only the first 73728 bytes.
            readlength = Math.Min(count, this.data.Length);
            Array.Copy(data, start, this.data, 0, readlength);
            return null;
        }
    }
}
