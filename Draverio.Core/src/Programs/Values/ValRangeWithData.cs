using Draverio.Common.Programs.Values;
using System;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
    public class ValRangeWithData : ValRange, IValRangeWithData
    {
        public ValRangeWithData(IValInfo _start, int _count) : base(_start, _count)
        {
            // Allocates SizeOf × Count bytes, but CV ranges from index 200 use 4 bytes per element.
            this.data = new byte[ElemSize(this) * Count];
        }
        public ValRangeWithData(IValInfo _start, int _count, byte[] _data) : base(_start, _count)
        {
            this.data = _data;
        }

        private byte[] data;
        public byte[] Data => data;

        /// <summary>
        /// Copies the overlapping bytes of another range with data. The offset is the index
        /// difference × the element size of the buffer it indexes (SizeOf, or 4 for CV ranges
        /// from index 200). For example, this range at 100 and that one at 104 with
        /// SizeOf 2 write from byte 8. If the other range starts earlier, the skip is applied to
        /// its buffer instead.
        /// </summary>
        public void ReadData(IValRange _that)
        {
            if (!(_that is IValRangeWithData that))
                return;

            int idx;
            if (that.Start.Idx >= Start.Idx)
            {
                idx = (that.Start.Idx - Start.Idx) * ElemSize(this);
                if (idx >= Data.Length)
                    return;
                Array.Copy(that.Data, 0, Data, idx, Math.Min(that.Data.Length, Data.Length - idx));
            }
            else
            {
                idx = (Start.Idx - that.Start.Idx) * ElemSize(that);
                if (idx >= that.Data.Length)
                    return;
                Array.Copy(that.Data, idx, Data, 0, Math.Min(Data.Length, that.Data.Length - idx));
            }
        }

        private static int ElemSize(IValRangeWithData _range)
        {
            if (_range.Start.Bas.E == Enum_IValBaseType.CV && _range.Start.Idx >= 200)
                return 4;
            return _range.Start.Bas.DefaultDataType.SizeOf;
        }
    }
}
