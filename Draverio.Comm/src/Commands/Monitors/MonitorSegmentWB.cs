/*
 * Encodes a request that writes a single bit of a value as a 7-byte record: WB code, a fixed 0x01,
 * the value's 16-bit index, the bit number, a zero byte and the new bit value taken from
 * BinaryWrite. As with the part segment, Write refuses to run unless the parent is a WritePackage.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Draverio.Comm.Extensions;
using System;

namespace Draverio.Comm.Commands.Monitors
{
    public class MonitorSegmentWB : MonitorSegment
    {
        private int bit;

        /// <summary>
        /// 构造
        /// </summary>
        public MonitorSegmentWB(IValInfo _bas, int _bit) : base(new MonitorValueSegment(_bas))
        {
            this.bit = _bit;
        }

        public int Bit
        {
            get
            {
                return this.bit;
            }
            set
            {
                this.bit = value;
            }
        }

        public override int SizeOfWrite
        {
            get
            {
                // Matches the seven bytes Write fills, so WritePackage's pointer lands on the next
                // record.
                return 7;
            }
        }

        public override ICommError Write(byte[] data, int start, int count)
        {
            if (ValueSegment == null)
            {
                return new CommError(Enum_CommError.Cs_Error);
            }
            if (!(Parent is WritePackage))
            {
                return new CommError(Enum_CommError.Pack_Not_Write_Error);
            }
            IValInfo i = ValueSegment.Base;
            data[start] = i.Bas.GetWBCode();
            data[start + 1] = 0x01;
            CommByteWriter.WriteShort(data, start + 2, (Int16)i.Idx);
            data[start + 4] = (byte)this.Bit;
            data[start + 5] = 0x00;
            // Shifts the chosen bit down to bit 0. For example, BinaryWrite 0b1010 with Bit 3
            // sends 1, and with Bit 2 sends 0.
            data[start + 6] = (byte)((i.BinaryWrite >> this.Bit) & 0x01);
            return null;
        }
    }
}
