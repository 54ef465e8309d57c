/*
 * Receives a fixed-size block of raw motion-control upload data into a buffer allocated by the
 * constructor. Write sends nothing and reports zero bytes. Read copies exactly RawData.Length
 * bytes, so the expected size must be known when the package is created.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.MotionControls;
using System;

namespace Draverio.Comm.Commands.Uploads.MotionControls
{
    public class MCUploadData : MCRawDataPackage
    {
        private byte[] rawdata;

        /// <summary>
        /// 构造
        /// </summary>
        public MCUploadData(int _datasize) : base()
        {
            // Clears isneedtowrite, which matches Write producing no bytes.
            this.isneedtowrite = false;
            this.rawdata = new byte[_datasize];
        }

        /// <summary>
        /// 原生数据
        /// </summary>
        public byte[] RawData
        {
            get
            {
                return rawdata;
            }
        }

        /// <summary>
        /// 写数据
        /// </summary>
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            return null;
        }

        /// <summary>
        /// 读数据
        /// </summary>
        public override ICommError Read(byte[] data, int start, int count)
        {
            // A shorter reply fails with Pack_Length_Error, and bytes beyond RawData.Length are
            // ignored.
            if(count < rawdata.Length)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            Array.Copy(data, start, rawdata, 0, rawdata.Length);
            return null;
        }
    }
}
