/*
 * Defines a packet-by-packet upload. UploadPackageBegin (0x40) sends the data type's upload code
 * and the device identify code, and reads back Count. UploadPackageEnd (0x41) sends the same two
 * fields. UploadPackagePort uses the data type's upload code as its handle code, sends a 16-bit
 * packet number, and writes each reply's payload into Data at Start. Begin and End need DataType
 * and Dev set before writing; Port needs DataType before use and Data before reading.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands.Uploads
{
    /// <summary>
    /// 开始上传包
    /// </summary>
    public class UploadPackageBegin : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private IDevice dev;
        private int count;

        public override byte HandleCode
        {
            get
            {
                return 0x40;
            }
        }

        public override int SizeOfWrite
        {
            get
            {
                // Declared write size; _Write itself fills three bytes at _start.
                return 11;
            }
        }

        public override int SizeOfRead
        {
            get
            {
                // Declared reply size of 14; _Read skips one byte at _start and reads Count from
                // the bytes after it.
                return 14;
            }
        }

        public ICommProjectDataType DataType
        {
            get
            {
                return datatype;
            }
            set
            {
                datatype = value;
            }
        }

        public ICommProjectData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public IDevice Dev
        {
            get
            {
                return dev;
            }
            set
            {
                dev = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // The first payload byte is the data type's upload code, followed by the identify code
            // narrowed to 16 bits.
            _data[_start] = datatype.HandleCodeUpload;
            CommByteWriter.WriteShort(_data, _start + 1, (Int16)dev.IdentifyCode);
        }

        protected override void _Read(byte[] _data, int _start, int _count)
        {
            // Byte _start is skipped, and Count is read with CommByteReader.ReadInt starting at
            // _start + 1.
            count = CommByteReader.ReadInt(_data, _start + 1);
        }
    }

    /// <summary>
    /// 结束上传包
    /// </summary>
    public class UploadPackageEnd : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private IDevice dev;

        public override byte HandleCode
        {
            get
            {
                return 0x41;
            }
        }

        public override int SizeOfWrite
        {
            get
            {
                return 11;
            }
        }

        public ICommProjectDataType DataType
        {
            get
            {
                return datatype;
            }
            set
            {
                datatype = value;
            }
        }

        public ICommProjectData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public IDevice Dev
        {
            get
            {
                return dev;
            }
            set
            {
                dev = value;
            }
        }

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // Same three-byte payload as UploadPackageBegin, so End names the same data type and
            // device.
            _data[_start] = datatype.HandleCodeUpload;
            CommByteWriter.WriteShort(_data, _start + 1, (Int16)dev.IdentifyCode);
        }
    }

    /// <summary>
    /// 上传数据包
    /// </summary>
    public class UploadPackagePort : F0F1F2Package
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private int packnum;
        private int start;
        private int count;

        public override byte HandleCode
        {
            get
            {
                // The handle code comes from DataType, so DataType must be set before the handle
                // code is used.
                return this.datatype.HandleCodeUpload;
            }
        }

        public override int SizeOfWrite
        {
            get
            {
                return 10;
            }
        }

        public override int SizeOfRead
        {
            get
            {
                // Expected reply size is the payload plus 10 bytes. For example, Count 258 gives
                // 268, which matches a frame whose length field is 268.
                return 10 + this.Count;
            }
        }

        public ICommProjectDataType DataType
        {
            get
            {
                return this.datatype;
            }
            set
            {
                this.datatype = value;
            }
        }

        public ICommProjectData Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        public int PackNum
        {
            get
            {
                return packnum;
            }
            set
            {
                this.packnum = value;
            }
        }

        public int Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.start = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // Only the packet number, narrowed to 16 bits, is written as the payload.
            CommByteWriter.WriteShort(_data, _start, (Int16)this.packnum);
        }

        protected override void _Read(byte[] _data, int _start, int _count)
        {
            // The first two bytes of the slice are skipped. Count becomes the remaining payload
            // length, which also changes SizeOfRead for the next packet.
            this.count = _count - 2;
            this.data.DataType = this.datatype;
            // Payload goes into Data at Start; Start is not advanced here, so each packet needs
            // its own Start.
            this.data.Write(this.start, _data, _start + 2, this.count);
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            // Eight bytes is the smallest frame accepted: bytes 0 to 5, which include the length
            // and status, plus a two-byte CRC.
            if(count < 8)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            // The frame length is little-endian in bytes 3 and 4 of the array. For example, bytes
            // 0x0C and 0x01 give 12 + 256 = 268.
            int len = data[3] + (data[4] << 8);
            if (count < len)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            if(len < 8)
            {
                return new CommError(Enum_CommError.PackHeader_Error);
            }
            // The CRC covers the first len - 2 bytes and is stored in the last two bytes of the
            // frame.
            if (!CRC16.CheckCRC(data, 0, len - 2, data, len - 2))
            {
                return new CommError(Enum_CommError.CheckCRC_Error);
            }
            FGs_ERR_CODE err = (FGs_ERR_CODE)data[5];
            // Byte 5 equal to the upload code means the frame carries data. Any other value is
            // taken as an FGs error code and passed to _GetError.
            if(data[5] != datatype.HandleCodeUpload)
            {
                return _GetError(err);
            }
            // A frame of 8 or 9 bytes succeeds without touching Data. Otherwise _Read gets len - 8
            // bytes from start + 6; for example, len 268 gives a 260-byte slice and Count 258.
            if(len > 9)
            {
                _Read(data, start + 6, len - 8);
            }
            return null;
        }
    }

    /// <summary>
    /// Behaves exactly like UploadPackagePort; only the type differs.
    /// </summary>
    public class UploadPackageUsb : UploadPackagePort
    {

    }
}
