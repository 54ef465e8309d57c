/*
 * Sends one numbered slice of the project data's binary stream. The payload is a 16-bit packet
 * number followed by Count bytes, which are fetched from Data at write time using Start.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    public class IapBinPackagePort : F0F1F2Package
    {
        private ICommProjectData data;
        private int start;
        private int count;
        private int packnum;

        public override byte HandleCode
        {
            get { return 0x12; }
        }

        public override int SizeOfWrite
        {
            // For a Count of 256 this gives 267. The expected reply is a fixed 11 bytes.
            get { return 11 + count; }
        }

        public override int SizeOfRead
        {
            get { return 11; }
        }

        #region 属性

        public ICommProjectData Data
        {
            get { return data; }
            set { data = value; }
        }

        public int Start
        {
            get { return start; }
            set { start = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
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
            // Data's type is set to IAP_BIN_STRM before its Read is called. The Start and Count
            // fields are what Read receives, while _start only fixes the buffer position after the
            // packet number.
            data.DataType = data.GetType(Common.Comm.Datas.Enum_ICommProjectDataType.IAP_BIN_STRM);
            data.Read(start, _data, _start + 2, count);
        }
    }
}
