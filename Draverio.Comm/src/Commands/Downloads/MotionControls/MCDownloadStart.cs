/*
 * Builds the start command for a motion-controller download. The Enum_MCDownload kind chosen at
 * construction selects the command header, and the same header is expected back in the reply. The
 * body carries a data size followed by an optional data name.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using System;
    using Draverio.Common.Comm.MotionControls;
    using Common.Converters.Objects;
    public class MCDownloadStart : MCPackage
    {
        /// <summary>
        /// The download kind is set by the constructor, and nothing else in the class reassigns it.
        /// </summary>
        private Enum_MCDownload e;
        private int datasize;
        private string dataname;

        public MCDownloadStart(Enum_MCDownload _e)
        {
            this.e = _e;
        }

        public Enum_MCDownload E { get { return this.e; } }

        public int DataSize { get { return this.datasize; } }

        public string DataName { get { return this.dataname; } }

        protected override byte[] WriteHeader
        {
            get
            {
                switch (this.e)
                {
                    // The default label shares the GCode branch. A value outside the listed
                    // members, such as (Enum_MCDownload)20, therefore sends the G-code header
                    // instead of failing.
                    default:
                    case Enum_MCDownload.GCode: return MCCommDefines.USB_CMD_DOWN_GCODE;
                    case Enum_MCDownload.PlcProject: return MCCommDefines.USB_CMD_DOWN_PLC_PROJ;
                    case Enum_MCDownload.PlcNote: return MCCommDefines.USB_CMD_DOWN_PLC_NOTE;
                    case Enum_MCDownload.PlcConfig: return MCCommDefines.USB_CMD_DOWN_PLC_CFG;
                    case Enum_MCDownload.HardwareConfig: return MCCommDefines.USB_CMD_DOWN_HARDCFG;
                    case Enum_MCDownload.EtherNetConfig: return MCCommDefines.USB_CMD_DOWN_NETCFG;
                    case Enum_MCDownload.EtherCatConfig: return MCCommDefines.USB_CMD_DOWN_ECATCFG;
                    case Enum_MCDownload.MotionConfig: return MCCommDefines.USB_CMD_DOWN_MOTIONCFG;
                    case Enum_MCDownload.NewFile: return MCCommDefines.USB_CMD_DOWN_FILENEW;
                    case Enum_MCDownload.GCodeDelete: return MCCommDefines.USB_CMD_DOWN_GCODE_DELETE;
                    case Enum_MCDownload.Firmware: return MCCommDefines.USB_CMD_DOWN_FIRMWARE;
                    case Enum_MCDownload.Joint0: return MCCommDefines.USB_CMD_DOWN_JOINT0_COMP;
                    case Enum_MCDownload.Joint1: return MCCommDefines.USB_CMD_DOWN_JOINT1_COMP;
                    case Enum_MCDownload.Joint2: return MCCommDefines.USB_CMD_DOWN_JOINT2_COMP;
                    case Enum_MCDownload.Joint3: return MCCommDefines.USB_CMD_DOWN_JOINT3_COMP;
                    case Enum_MCDownload.Joint4: return MCCommDefines.USB_CMD_DOWN_JOINT4_COMP;
                    case Enum_MCDownload.Joint5: return MCCommDefines.USB_CMD_DOWN_JOINT5_COMP;
                    case Enum_MCDownload.Joint6: return MCCommDefines.USB_CMD_DOWN_JOINT6_COMP;
                    case Enum_MCDownload.Joint7: return MCCommDefines.USB_CMD_DOWN_JOINT7_COMP;
                    case Enum_MCDownload.Joint8: return MCCommDefines.USB_CMD_DOWN_JOINT8_COMP;
                }
            }
        }

        /// <summary>
        /// The reply is matched against the same header that was sent.
        /// </summary>
        protected override byte[] ReadHeader { get { return this.WriteHeader; } }

        protected override void _Write(byte[] data, int start, int count, out int nwrite)
        {
            // The base call runs first, but the reset below discards its byte count, so nwrite
            // counts only this body.
            base._Write(data, start, count, out nwrite);
            nwrite = 0;
            // The body is four bytes of size, then the name's SB_UTF8 bytes with no length prefix
            // or terminator. A size of 1024 with a name converting to 2 bytes gives nwrite 6; an
            // empty or null name gives 4.
            CommByteWriter.WriteInt(data, start + nwrite, this.datasize);
            nwrite += 4;
            if(!string.IsNullOrEmpty(this.dataname))
            {
                var bs = QConverters.SB_UTF8.ToTarget(this.dataname);
                Array.Copy(bs, 0, data, start + nwrite, bs.Length);
                nwrite += bs.Length;
            }
        }
    }
}
