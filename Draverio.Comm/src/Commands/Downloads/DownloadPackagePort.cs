/*
 * Wraps one numbered chunk of download data in the F0F1F2Package format. The payload is a 16-bit
 * packet number followed by the chunk, and the handle code is taken from DataType.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackagePort : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private byte[] data;
        private int packnum;

        public override byte HandleCode
        {
            get { return datatype.HandleCode; }
        }

        public override int SizeOfWrite
        {
            // This is 8 over the payload: a 512-byte chunk gives 2 + 512 payload bytes and a
            // SizeOfWrite of 522. Data must be set, or this getter throws.
            get { return 10 + data.Length; }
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

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            CommByteWriter.WriteShort(_data, _start, (short)packnum);
            Array.Copy(data, 0, _data, _start + 2, data.Length);
        }
    }
}
