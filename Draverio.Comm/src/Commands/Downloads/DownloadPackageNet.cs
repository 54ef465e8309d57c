/*
 * Sends a prepared block of bytes unchanged by overriding Write, so no packet number, header or
 * CRC is added. The handle code still comes from the assigned DataType.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackageNet : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private byte[] data;
        private int packnum;

        public DownloadPackageNet()
        {
        }

        public override byte HandleCode
        {
            get { return datatype.HandleCode; }
        }

        #region 属性

        public ICommProjectDataType DataType
        {
            get { return datatype; }
            set { datatype = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public int PackNum
        {
            get { return packnum; }
            set { packnum = value; }
        }

        #endregion

        public override ICommError Write(byte[] _data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            // A missing block is reported as EmptyCommand with nwrite left at 0, so callers must
            // check the returned error.
            if (data == null) return new CommError(Common.Comm.Enum_CommError.EmptyCommand);
            // nwrite equals the block length, so the buffer must have room for that many bytes
            // from start.
            nwrite = data.Length;
            Array.Copy(data, 0, _data, start, nwrite);
            return null;
        }
    }
}
