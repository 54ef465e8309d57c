/*
 * Maps a contiguous block of source devices of one kind onto a block of target devices, shifting
 * each offset by the distance between the two start positions. Two comparisons order remaps by
 * source kind, start and count, and tell whether a single XDValue lies before, inside or after the
 * block. Convert builds the operand text from the target kind's name and the shifted index, with
 * extra rules for counters, timers and X/Y.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.Values;
using System;
using System.Text;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// 把软元件转换为软元件列的方法
    /// </summary>
    public class XDValueRemap : IComparable<XDValue>, IComparable<XDValueRemap>
    {
        /// <summary>
        /// 源软元件
        /// </summary>
        private Enum_XDValue source;
        /// <summary>
        /// 检修软元件的起始位置
        /// </summary>
        private int sourcestart;
        /// <summary>
        /// 检修软元件的数量
        /// </summary>
        private int sourcecount;
        /// <summary>
        /// 目标类型
        /// </summary>
        private Enum_IValBaseType target;
        /// <summary>
        /// 目标软元件的起始位置
        /// </summary>
        private int targetstart;
        /// <summary>
        /// 目标软元件的数量
        /// </summary>
        private int targetcount;

        public XDValueRemap(Enum_XDValue _source, int _sourcestart, int _sourcecount, Enum_IValBaseType _target, int _targetstart, int _targetcount)
        {
            this.source = _source;
            this.sourcestart = _sourcestart;
            this.sourcecount = _sourcecount;
            this.target = _target;
            this.targetstart = _targetstart;
            this.targetcount = _targetcount;
        }

        /// <summary>
        /// 源软元件
        /// </summary>
        public Enum_XDValue Source { get { return this.source; } }
        /// <summary>
        /// 检修软元件的起始位置
        /// </summary>
        public int SourceStart { get { return this.sourcestart; } }
        /// <summary>
        /// 检修软元件的数量
        /// </summary>
        public int SourceCount { get { return this.sourcecount; } }
        /// <summary>
        /// 目标类型
        /// </summary>
        public Enum_IValBaseType Target { get { return this.target; } }
        /// <summary>
        /// 目标软元件的起始位置
        /// </summary>
        public int TargetStart { get { return this.targetstart; } }
        /// <summary>
        /// 目标软元件的数量
        /// </summary>
        public int TargetCount { get { return this.targetcount; } }

        /// <summary>
        /// Target kind and target range take no part, so two remaps over the same source block
        /// compare equal.
        /// </summary>
        public int CompareTo(XDValueRemap that)
        {
            int t = 0;
            if ((t = this.source.CompareTo(that.Source)) != 0) return t;
            if ((t = this.sourcestart.CompareTo(that.SourceStart)) != 0) return t;
            if ((t = this.sourcecount.CompareTo(that.SourceCount)) != 0) return t;
            return 0;
        }

        /// <summary>
        /// Returns 0 when the kinds match and the offset lies in [start, start+count). Otherwise it
        /// returns 1 when the offset is below the block and -1 when at or past its end. With start
        /// 100 and count 10, offset 99 gives 1, offset 109 gives 0 and offset 110 gives -1.
        /// </summary>
        public int CompareTo(XDValue that)
        {
            var t = this.source.CompareTo(that.E);
            if (t != 0) return t;
            if (that.Ofs < this.sourcestart) return 1;
            if (that.Ofs >= this.sourcestart + this.sourcecount) return -1;
            return 0;
        }

        /// <summary>
        /// There is no range check: a value outside the block still yields an extrapolated index.
        /// For a block starting at 100 mapped to target start 200, offset 105 gives index 205.
        /// </summary>
        public string Convert(XDValue v)
        {
            // Counters and timers get 1000 added to the shifted index, so 205 becomes 1205.
            if (v.E == Enum_XDValue.C || v.E == Enum_XDValue.T)
                return string.Format("{0}{1}", target, targetstart + (v.Ofs - sourcestart) + 1000);
            // For X and Y the shifted index goes through QConverters.SXY.ToSource before printing.
            if (v.E == Enum_XDValue.X || v.E == Enum_XDValue.Y)
                return string.Format("{0}{1}", target, QConverters.SXY.ToSource(targetstart + (v.Ofs - sourcestart)));
            // The enum formats as its member name, followed directly by the index.
            return string.Format("{0}{1}", target, targetstart + (v.Ofs - sourcestart));
        }

        public string Convert(XDValue v, Enum_IValDataType dat)
        {
            // Counters and timers accessed as any type other than WORD print under K (counters) or
            // V (timers) instead of the target kind, still with 1000 added. WORD access and all
            // other kinds fall through to Convert(v).
            if (v.E == Enum_XDValue.C || v.E == Enum_XDValue.T)
                if (dat != Enum_IValDataType.WORD)
                {
                    Enum_IValBaseType x = Enum_IValBaseType.K;
                    if (v.E == Enum_XDValue.T) x = Enum_IValBaseType.V;
                    return string.Format("{0}{1}", x, targetstart + (v.Ofs - sourcestart) + 1000);
                }
            return this.Convert(v);
        }
    }
}
