/*
 * Maps one source device to one fixed target device, the single-address counterpart of
 * XDValueRemap. Its comparisons order points by source kind and index and match an XDValue with
 * the same kind and offset. Convert prints the fixed target whatever value is passed, switching to
 * K or V only for counters and timers accessed as types other than WORD.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Text;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// 把单个软元件转换为单个软元件的方法
    /// </summary>
    public class XDValueRemapPoint : IComparable<XDValue>, IComparable<XDValueRemapPoint>
    {
        /// <summary>
        /// 源软元件
        /// </summary>
        private Enum_XDValue source;
        /// <summary>
        /// 源软元件的位置
        /// </summary>
        private int sourceindex;
        /// <summary>
        /// 目标类型
        /// </summary>
        private Enum_IValBaseType target;
        /// <summary>
        /// 目标软元件的位置
        /// </summary>
        private int targetindex;

        public XDValueRemapPoint(Enum_XDValue _source, int _sourceindex, Enum_IValBaseType _target, int _targetindex)
        {
            this.source = _source;
            this.sourceindex = _sourceindex;
            this.target = _target;
            this.targetindex = _targetindex;
        }

        /// <summary>
        /// 源软元件
        /// </summary>
        public Enum_XDValue Source { get { return this.source; } }
        /// <summary>
        /// 源软元件的位置
        /// </summary>
        public int SourceIndex { get { return this.sourceindex; } }
        /// <summary>
        /// 目标类型
        /// </summary>
        public Enum_IValBaseType Target { get { return this.target; } }
        /// <summary>
        /// 目标软元件的位置
        /// </summary>
        public int TargetIndex { get { return this.targetindex; } }

        /// <summary>
        /// Target kind and index take no part, so two points for the same source device compare
        /// equal.
        /// </summary>
        public int CompareTo(XDValueRemapPoint that)
        {
            int t = 0;
            if ((t = this.source.CompareTo(that.Source)) != 0) return t;
            if ((t = this.sourceindex.CompareTo(that.SourceIndex)) != 0) return t;
            return 0;
        }

        /// <summary>
        /// The sign follows XDValueRemap: for the same kind, a point at index 5 compared with
        /// offset 3 gives a positive result, and with offset 5 gives 0.
        /// </summary>
        public int CompareTo(XDValue that)
        {
            var t = this.source.CompareTo(that.E);
            if (t != 0) return t;
            return this.sourceindex.CompareTo(that.Ofs);
        }

        public string Convert(XDValue v)
        {
            // The argument is ignored, and unlike the block mapping no 1000 is added for counters
            // or timers.
            return string.Format("{0}{1}", target, targetindex);
        }

        public string Convert(XDValue v, Enum_IValDataType dat)
        {
            // Counter or timer access as any type other than WORD swaps the kind for K or V but
            // keeps targetindex unchanged.
            if (v.E == Enum_XDValue.C || v.E == Enum_XDValue.T)
                if (dat != Enum_IValDataType.WORD)
                {
                    Enum_IValBaseType x = Enum_IValBaseType.K;
                    if (v.E == Enum_XDValue.T) x = Enum_IValBaseType.V;
                    return string.Format("{0}{1}", x, targetindex);
                }
            return this.Convert(v);
        }
    }
}
