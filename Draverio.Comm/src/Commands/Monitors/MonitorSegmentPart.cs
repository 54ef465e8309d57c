/*
 * Encodes a request that writes a range of bits of one value. The constructor wraps the value in a
 * one-length value segment. Write fills an 8-byte record at start: part code, a fixed 0x01, the
 * value's 16-bit index, the start bit, the bit count and the masked write value. Write only
 * succeeds when the segment's parent is a WritePackage, which calls it at increasing offsets after
 * its three header bytes.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Draverio.Comm.Extensions;
using System;
using System.Linq;

namespace Draverio.Comm.Commands.Monitors
{
    public class MonitorSegmentPart : MonitorSegment
    {
        private int start;
        private int count;

        /// <summary>
        /// 构造
        /// </summary>
        public MonitorSegmentPart(IValInfo _bas, int _start, int _count) : base(new MonitorValueSegment(_bas))
        {
            start = _start;
            count = _count;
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
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        /// <summary>
        /// Must equal the eight bytes Write fills, start through start+7, because WritePackage
        /// advances its pointer by this value.
        /// </summary>
        public override int SizeOfWrite
        {
            get
            {
                return 8;
            }
        }

        public override ICommError Write(byte[] data, int start, int count)
        {
            if(ValueSegment == null)
            {
                return new CommError(Enum_CommError.Cs_Error);
            }
            if (!(Parent is WritePackage))
            {
                return new CommError(Enum_CommError.Pack_Not_Write_Error);
            }
            IValInfo i = ValueSegment.Base;
            data[start + 0] = i.Bas.GetPartCode();
            data[start + 1] = 0x01;
            CommByteWriter.WriteShort(data, start + 2, (Int16)i.Idx);
            // Start and Count are each narrowed to a single byte.
            data[start + 4] = (byte)this.Start;
            data[start + 5] = (byte)this.Count;
            // Keeps only the low Count bits of BinaryWrite before narrowing to 16 bits. For
            // example, Count 3 gives mask (1<<3)-1 = 7, so a value of 0x2D is sent as 0x05.
            CommByteWriter.WriteShort(data, start + 6, (Int16)(i.BinaryWrite & ((1 << this.Count) - 1)));
            return null;
        }
    }
}
