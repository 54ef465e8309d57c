/*
 * Builds and parses a monitor read frame. Write emits station, 0xFE and a count byte, then each
 * segment's request record in list order, then a CRC16. Read first checks the reply length against
 * SizeOfRead and rejoins split data when SplitPackage is set. It then interprets byte 2 as a
 * status or a count and verifies the CRC. Only after that does each segment parse its slice, in
 * the same order Write used.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands.Monitors;
using System;
using System.Linq;

namespace Draverio.Comm.Commands.Monitors
{
    /// <summary>
    /// 读取包
    /// </summary>
    public class ReadPackage : MonitorPackage
    {
        

        public ReadPackage() : base()
        {

        }

        /// <summary>
        /// 预估读取大小
        /// </summary>
        public int SizeOfRead
        {
            get
            {
                // Five bytes cover the three header bytes and the two-byte CRC that Read checks
                // after the segment data.
                int len = 5;
                for (int i = 0; i < this.Count; i++)
                {
                    // A null segment adds nothing here, but both Write and Read reject it with
                    // Cs_Error.
                    len += this[i]?.SizeOfRead ?? 0;
                }
                // Each started block of 60 bytes adds two bytes. For example, len 130 gives nsplit
                // 2 and rest 10, so the estimate becomes 130 + 4 + 2 = 136.
                if (SplitPackage)
                {
                    int nsplit = len / 60;
                    int rest = len % 60;
                    len += nsplit * 2;
                    if (rest > 0)
                    {
                        len += 2;
                    }
                }
                return len;
            }
        }

        /// <summary>
        /// 写入
        /// </summary>
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            ICommError err = base.Write(data, start, count, out nwrite);
            if (err != null)
            {
                return err;
            }
            if (this.Count == 0)
            {
                return new CommError(Enum_CommError.Cs_Error);
            }
            int ptr = 3;
            byte station = (byte)StationNumber;
            // Over a network connection the configured network station replaces StationNumber in
            // the first byte.
            if(com?.Way?.E == Draverio.Common.Comm.Enum_CommWay.Net)
            {
                station = (byte)com.NetParams.Station;
            }
            data[start] = station;
            data[start + 1] = 0xFE;
            // ReadPackageVZ sends 0 instead of the segment count, and Read skips the count
            // comparison for it.
            data[start + 2] = (this is ReadPackageVZ) ? (byte)0 : (byte)this.Count;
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
            // The CRC covers bytes 0 to ptr-1 and is written right after them, which is why nwrite
            // is ptr plus two.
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
            // Compared before unsplitting, so count must include the split overhead counted in
            // SizeOfRead.
            if(count < this.SizeOfRead)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            if (SplitPackage)
            {
                // The rejoined array is parsed from offset 0 with its own length.
                data = GetSplitedData(data, start, count);
                start = 0;
                count = data.Length;
            }
            // A value of 0x20 or more here is a status code rather than a count. FGs_NO_ERR
            // returns success without any segment receiving data, FGs_RFCS_ERR maps to a CRC
            // error, and any other code maps to Device_Execute_ERROR.
            if (data[start + 2] >= 0x20)
            {
                switch((FGs_ERR_CODE)data[start + 2])
                {
                    case FGs_ERR_CODE.FGs_NO_ERR:
                        return null;
                    case FGs_ERR_CODE.FGs_RFCS_ERR:
                        return new CommError(Enum_CommError.CheckCRC_Error);
                    default:
                        return new CommError(Enum_CommError.Device_Execute_ERROR);
                }
            }
            if((this is ReadPackageVZ) == false)
            {
                if (data[start + 2] != this.Count)
                {
                    return new CommError(Enum_CommError.Pack_Length_Error);
                }
            }
            
            // The first pass only sums the reply sizes to find where the CRC sits, so no segment
            // parses data that then fails the check.
            int ptr = 3;
            for (int i = 0; i < this.Count; i++)
            {
                IMonitorSegment seg = this[i];
                if (seg == null)
                {
                    return new CommError(Enum_CommError.Cs_Error);
                }
                ptr += seg.SizeOfRead;
            }
            if (!CRC16.CheckCRC(data, 0, ptr, data, ptr))
            {
                return new CommError(Enum_CommError.CheckCRC_Error);
            }
            // The second pass hands each segment its slice, advancing by the same sizes as the
            // first pass.
            ptr = 3;
            for (int i = 0; i < this.Count; i++)
            {
                IMonitorSegment seg = this[i];
                if (seg == null)
                {
                    return new CommError(Enum_CommError.Cs_Error);
                }
                err = seg.Read(data, ptr, seg.SizeOfRead);
                if (err != null)
                {
                    return err;
                }
                ptr += seg.SizeOfRead;
            }
            return null;
        }
    }
}
