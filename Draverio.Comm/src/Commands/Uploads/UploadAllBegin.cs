/*
 * Sends a command whose handle code is chosen by the caller and exposes FileSize and a CRC array.
 * Within this class FileSize keeps its default 0 and CRC stays a new four-byte array.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;

namespace Draverio.Comm.Commands.Uploads
{
    public class UploadAllBegin : F0F1F2Package
    {
        private byte handlecode;
        private int filesize;
        /// <summary>
        /// Allocated once with four bytes; the CRC property hands out this same array by reference.
        /// </summary>
        private byte[] crc = new byte[4];

        /// <summary>
        /// 构造
        /// </summary>
        public UploadAllBegin(byte _handlecode)
        {
            handlecode = _handlecode;
        }

        /// <summary>
        /// 指令码
        /// </summary>
        public override byte HandleCode
        {
            get
            {
                return handlecode;
            }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public int FileSize
        {
            get
            {
                return this.filesize;
            }
        }

        /// <summary>
        /// CRC
        /// </summary>
        public byte[] CRC
        {
            get
            {
                return this.crc;
            }
        }
    }
}
