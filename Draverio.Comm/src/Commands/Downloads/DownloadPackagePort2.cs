/*
 * Builds a raw numbered chunk by overriding Write: the chunk bytes, then a 16-bit packet number,
 * then a CRC16 of the chunk. No F0F1F2Package framing is added.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackagePort2 : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private byte[] data;
        private int packnum;

        public DownloadPackagePort2()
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
            if (data == null) return new CommError(Common.Comm.Enum_CommError.EmptyCommand);
            // Four bytes are added to the chunk. For a 100-byte chunk, nwrite is 104, the packet
            // number lands at start+100 and the CRC at start+102.
            nwrite = data.Length + 4;
            Array.Copy(data, 0, _data, start, data.Length);
            CommByteWriter.WriteShort(_data, start + data.Length, (short)packnum);
            // The CRC is computed over the chunk alone, so the packet number is not covered by it.
            CRC16.WriteCRC(data, 0, data.Length, _data, start + data.Length + 2);
            return null;
        }
    }
}
