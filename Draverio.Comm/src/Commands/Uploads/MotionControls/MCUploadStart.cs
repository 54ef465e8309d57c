/*
 * Requests a motion-control upload for one kind of data. The Enum_MCUpload value picks the USB
 * command header, and the same array serves as the read header. _Write appends the data name,
 * converted by QConverters.SB_UTF8, after the base handling. _Read takes DataSize from the first
 * four reply bytes and CheckSum from the next two, leaving either unchanged when the reply is too
 * short. These two properties therefore only hold reply values after a long enough reply has been
 * read.
 */
using System;
using Draverio.Common.Comm.MotionControls;
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands.Uploads.MotionControls
{
    public class MCUploadStart : MCPackage
    {
        /// <summary>
        /// Fixed at construction and read only by WriteHeader to choose the header array.
        /// </summary>
        private Enum_MCUpload e;
        private string dataname;
        private int datasize;
        private byte[] checksum;

        /// <summary>
        /// 构造
        /// </summary>
        public MCUploadStart(Enum_MCUpload _e, string _dataname) : base()
        {
            e = _e;
            dataname = _dataname;
        }

        public Enum_MCUpload E
        {
            get
            {
                return e;
            }
        }

        public string DataName
        {
            get
            {
                return dataname;
            }
        }

        public int DataSize
        {
            get
            {
                return datasize;
            }
        }

        public byte[] CheckSum
        {
            get
            {
                return checksum;
            }
        }

        protected override byte[] WriteHeader
        {
            get
            {
                // Each listed value maps to one header array; Joint0 to Joint8 pick the matching
                // joint header.
                switch(e)
                {
                    case Enum_MCUpload.PlcProject:
                        return MCCommDefines.USB_CMD_UP_PLC_PROJ;
                    case Enum_MCUpload.PlcNote:
                        return MCCommDefines.USB_CMD_UP_PLC_NOTE;
                    case Enum_MCUpload.PlcConfig:
                        return MCCommDefines.USB_CMD_UP_PLC_CFG;
                    case Enum_MCUpload.HardwareConfig:
                        return MCCommDefines.USB_CMD_UP_HARDCFG;
                    case Enum_MCUpload.EtherNetConfig:
                        return MCCommDefines.USB_CMD_UP_NETCFG;
                    case Enum_MCUpload.EtherCatConfig:
                        return MCCommDefines.USB_CMD_UP_ECATCFG;
                    case Enum_MCUpload.MotionConfig:
                        return MCCommDefines.USB_CMD_UP_MOTIONCFG;
                    case Enum_MCUpload.GCodeFB:
                        return MCCommDefines.USB_CMD_UP_GCODE_FB;
                    case Enum_MCUpload.Firmware:
                        return MCCommDefines.USB_CMD_UP_FIRMWARE;
                    case Enum_MCUpload.Joint0:
                        return MCCommDefines.USB_CMD_UP_JOINT0_COMP;
                    case Enum_MCUpload.Joint1:
                        return MCCommDefines.USB_CMD_UP_JOINT1_COMP;
                    case Enum_MCUpload.Joint2:
                        return MCCommDefines.USB_CMD_UP_JOINT2_COMP;
                    case Enum_MCUpload.Joint3:
                        return MCCommDefines.USB_CMD_UP_JOINT3_COMP;
                    case Enum_MCUpload.Joint4:
                        return MCCommDefines.USB_CMD_UP_JOINT4_COMP;
                    case Enum_MCUpload.Joint5:
                        return MCCommDefines.USB_CMD_UP_JOINT5_COMP;
                    case Enum_MCUpload.Joint6:
                        return MCCommDefines.USB_CMD_UP_JOINT6_COMP;
                    case Enum_MCUpload.Joint7:
                        return MCCommDefines.USB_CMD_UP_JOINT7_COMP;
                    case Enum_MCUpload.Joint8:
                        return MCCommDefines.USB_CMD_UP_JOINT8_COMP;
                    case Enum_MCUpload.GCode:
                        return MCCommDefines.USB_CMD_UP_GCODE;
                    // Any value not listed above falls back to the same header as GCode.
                    default:
                        return MCCommDefines.USB_CMD_UP_GCODE;
                }
            }
        }

        protected override byte[] ReadHeader
        {
            get
            {
                // The read header is the very array chosen for writing.
                return this.WriteHeader;
            }
        }

        protected override void _Write(byte[] data, int start, int count, out int nwrite)
        {
            base._Write(data, start, count, out nwrite);
            // nwrite is reset after the base call, so it counts only the name bytes added here.
            // With a null or empty name it stays 0.
            nwrite = 0;
            if(!string.IsNullOrEmpty(dataname))
            {
                byte[] buf = Common.Converters.Objects.QConverters.SB_UTF8.ToTarget(dataname);
                // The name bytes start at start with no length prefix or terminator, so the name
                // length is only known from nwrite.
                Array.Copy(buf, 0, data, start + nwrite, buf.Length);
                nwrite += buf.Length;
            }
        }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // DataSize needs four bytes and CheckSum six. A shorter reply leaves the previous
            // values, which on a fresh instance are 0 and null.
            if(count >= 4)
            {
                datasize = CommByteReader.ReadInt(data, start);
            }
            if(count >= 6)
            {
                checksum = new byte[] { data[start + 4], data[start + 5] };
            }
        }
    }
}
