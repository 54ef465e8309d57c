/*
 * Decodes the device's reply to handle code 0x01 into run status, application and IAP versions,
 * station number, device code, three password flags, PLC communication mode, a 16-byte hash and an
 * FPGA version. F0F1F2Package.Read checks size, CRC, echoed handle code and device status first,
 * then calls _Read with start at the first payload byte, so every offset below counts from there.
 * The fields keep their defaults until a successful read, and the properties expose the last
 * decoded values.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using System;
using Version = Draverio.Common.Version;

namespace Draverio.Comm.Commands
{
    public class CommTestPackage : F0F1F2Package, IPlcInfo
    {
        #region Fields
        private Enum_RunStatus  status;
        private int deviceidencode;
        private Enum_PlcComm    plccomm;
        private Version appversion = new Version();
        private Version iapversion = new Version();
        private int     devversion;
        private byte[]  hashcode;
        private int fpgaversion;
        private int station;

        private bool    hasdownloadpassword;
        private bool hasuploadpassword;
        private bool hasmonitorpassword;
        #endregion
        #region Override
        override public byte HandleCode => 0x01;
        override public int SizeOfRead => -1;
        #endregion
        #region Access
        public Enum_RunStatus Status { get => status; set => status = value; }
        public int DeviceIdenCode => deviceidencode;
        /// <summary>
        /// The name is looked up through App.MC on every access rather than stored.
        /// </summary>
        public string DeviceName => App.MC.GetDeviceNameFromCode(DeviceIdenCode);
        public Enum_PlcComm PLCComm => plccomm;
        public Version AppVersion => appversion;
        public Version IapVersion => iapversion;
        public int DevVersion => devversion;
        public byte[] HashCode => hashcode;
        public int FPGAVersion => fpgaversion;
        public int Station => station;
        public bool HasDownloadPassword => hasdownloadpassword;
        public bool HasUploadPassword => hasuploadpassword;
        public bool HasMonitorPassword => hasmonitorpassword;
        #endregion
        #region Method
        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // Payload layout: byte 0 status, 1–6 application version as three shorts, 7 station,
            // 8–9 device code, 10 upload, 11 download and 12 monitor password flags, 13
            // communication mode, 14–29 hash, 30–31 FPGA version, 32–37 IAP version; a full reply
            // needs 38 payload bytes, which is a frame length of 47.
            this.status = (Enum_RunStatus)data[start];
            this.appversion.Ver_Main = CommByteReader.ReadShort(data, start + 1);
            this.appversion.Ver_Sub = CommByteReader.ReadShort(data, start + 3);
            this.appversion.Ver_Modify = CommByteReader.ReadShort(data, start + 5);
            this.station = data[start + 7];
            this.deviceidencode = CommByteReader.ReadShort(data, start + 8);
            this.hasuploadpassword = data[start + 10] > 0;
            this.hasdownloadpassword = data[start + 11] > 0;
            this.hasmonitorpassword = data[start + 12] > 0;
            this.plccomm = (Enum_PlcComm)data[start + 13];
            // A new array is made on each read, so a HashCode reference taken earlier keeps its
            // old contents.
            this.hashcode = new byte[16];
            Array.Copy(data, start + 14, this.hashcode, 0, 16);
            // The device version has no slot of its own: it comes from bytes 9–10 of the hash,
            // which are payload bytes 23–24.
            this.devversion = CommByteReader.ReadShort(this.hashcode, 9);
            this.fpgaversion = CommByteReader.ReadShort(data, start + 30);
            this.iapversion.Ver_Main = CommByteReader.ReadShort(data, start + 32);
            this.iapversion.Ver_Sub = CommByteReader.ReadShort(data, start + 34);
            this.iapversion.Ver_Modify = CommByteReader.ReadShort(data, start + 36);
            // With an application version at or below 3.0.20, as Version's <= operator decides,
            // the device version taken from the hash is replaced by 0.
            if (this.appversion <= new Version(3, 0, 20))
                this.devversion = 0;
        }
        #endregion
    }
}
