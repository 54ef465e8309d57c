/*
 * Builds a monitor write frame and checks its short reply. Write lays out station, 0xFF and a
 * count byte, then each segment's record (such as the 8-byte part record or the 7-byte bit
 * record), then a CRC16 over everything before it. Read accepts only a reply of exactly three
 * bytes and maps its third byte to success, a CRC error or an invalid-data error.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands.Monitors;

namespace Draverio.Comm.Commands.Monitors
{
    public class WritePackage : MonitorPackage
    {
        public WritePackage() : base()
        {

        }

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            // Checked before base.Write, so an empty package fails without calling the base.
            if (this.Count == 0)
            {
                return new CommError(Enum_CommError.Cs_Error);
            }
            ICommError err = base.Write(data, start, count, out nwrite);
            if (err != null)
            {
                return err;
            }
            int ptr = 3;
            byte station = (byte)StationNumber;
            // Over a network connection the network station number is sent instead of
            // StationNumber.
            if (com?.Way?.E == Draverio.Common.Comm.Enum_CommWay.Net)
            {
                station = (byte)com.NetParams.Station;
            }
            data[start] = station;
            data[start + 1] = 0xFF;
            // WritePackageVZ sends 0 in place of the segment count.
            data[start + 2] = (this is WritePackageVZ) ? (byte)0 : (byte)this.Count;
            for (int i = 0; i < this.Count; i++)
            {
                IMonitorSegment seg = this[i];
                if (seg == null)
                {
                    return new CommError(Enum_CommError.Cs_Error);
                }
                err = seg.Write(data, ptr, seg.SizeOfWrite);
                if (err != null)
                {
                    return err;
                }
                ptr += seg.SizeOfWrite;
            }
            // The CRC covers bytes 0 to ptr-1 and is written after them; nwrite adds its two
            // bytes.
            CRC16.WriteCRC(data, 0, ptr, data, ptr);
            nwrite = ptr + 2;
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            ICommError err = base.Read(data, start, count);
            if (err != null)
            {
                return err;
            }
            if (this.Count == 0)
            {
                return new CommError(Enum_CommError.Cs_Error);
            }
            // The reply must be exactly three bytes, and byte 2 holds the status code.
            if (count < 3)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            if (count > 3)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            switch((FGs_ERR_CODE)data[start + 2])
            {
                case FGs_ERR_CODE.FGs_NO_ERR:
                    return null;
                case FGs_ERR_CODE.FGs_RFCS_ERR:
                    return new CommError(Enum_CommError.CheckCRC_Error);
                default:
                    // Any status other than success or a frame CRC error is reported as
                    // DevCs_DataInvalid.
                    return new CommError(Enum_CommError.DevCs_DataInvalid);
            }
        }
    }
}
