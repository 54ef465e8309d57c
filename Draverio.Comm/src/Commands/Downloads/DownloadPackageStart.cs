/*
 * Announces a typed download. The payload carries the data type's handle code, the data's size as
 * a 4-byte int and the device identify code, cut to 16 bits. DataType, Data and Dev must all be
 * set first.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;

namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPackageStart : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private IDevice dev;

        public override byte HandleCode
        {
            get { return 0x20; }
        }

        public override int SizeOfWrite
        {
            get { return 15; }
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
            // The data gets the announced type before SizeOf() is called, so the size sent is
            // whatever the data reports once that type is set.
            data.DataType = datatype;
            _data[_start] = datatype.HandleCode;
            CommByteWriter.WriteInt(_data, _start + 1, data.SizeOf());
            CommByteWriter.WriteShort(_data, _start + 5, (short)dev.IdentifyCode);
        }
    }
}
