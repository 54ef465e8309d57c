/*
 * Writes the closing command of a typed download. Its 3-byte payload holds the data type's handle
 * code and the device identify code, cut to 16 bits. DataType and Dev must be set before writing.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackageEnd : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private IDevice dev;

        public override byte HandleCode
        {
            get { return 0x21; }
        }

        public override int SizeOfWrite
        {
            // 11 is 8 more than the 3 payload bytes.
            get { return 11; }
        }

        #region 属性

        public ICommProjectDataType DataType
        {
            get { return datatype; }
            set { datatype = value; }
        }

        public ICommProjectData Data
        {
            get { return data; }
            set { data = value; }
        }

        public IDevice Dev
        {
            get { return dev; }
            set { dev = value; }
        }

        #endregion

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            _data[_start] = datatype.HandleCode;
            // The short follows the one-byte type code and fills offsets 1–2.
            CommByteWriter.WriteShort(_data, _start + 1, (short)dev.IdentifyCode);
        }
    }
}
