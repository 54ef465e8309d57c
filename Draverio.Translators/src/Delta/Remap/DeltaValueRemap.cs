/*
 * Maps Delta addresses onto target addresses and writes them out as text. DeltaValueRemap covers a
 * span of one source kind (start plus count) and shifts each index by the same offset into the
 * target. DeltaValueRemapPoint ties one source address to one target address. Both compare against
 * a DeltaValue so that a caller can find the entry that owns an address, and both add the same
 * bit-group prefix and index-register suffix when converting. Their typed Convert overloads treat
 * C and T operands outside a BOOL context differently from the untyped form.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Programs.Values;
using Draverio.Common.Converters.Objects;

namespace Draverio.Translators.Delta.Remap
{
	/// <summary>
	/// 元件重映射
	/// </summary>
	public class DeltaValueRemap : IComparable<DeltaValue>, IComparable<DeltaValueRemap>
	{
		/// <summary>
		/// 源
		/// </summary>
		private Enum_DeltaValue source;
		public Enum_DeltaValue Source
		{
			get { return source; }
		}
		/// <summary>
		/// 源起始
		/// </summary>
		private int sourcestart;
		public int SourceStart
		{
			get { return sourcestart; }
		}
		/// <summary>
		/// 源段数
		/// </summary>
		private int sourcecount;
		public int SourceCount
		{
			get { return sourcecount; }
		}
		/// <summary>
		/// 目标数据类型
		/// </summary>
		private Enum_IValBaseType target;
		public Enum_IValBaseType Target
		{
			get { return target; }
		}
		/// <summary>
		/// 目标起始
		/// </summary>
		private int targetstart;
		public int TargetStart
		{
			get { return targetstart; }
		}
		/// <summary>
		/// 目标段数
		/// </summary>
		private int targetcount;
		public int TargetCount
		{
			get { return targetcount; }
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_source">源</param>
		/// <param name="_sourcestart">源起始</param>
		/// <param name="_sourcecount">源段数</param>
		/// <param name="_target">目标</param>
		/// <param name="_targetstart">目标起始</param>
		/// <param name="_targetcount">目标段数</param>
		public DeltaValueRemap(Enum_DeltaValue _source, int _sourcestart, int _sourcecount,
			Enum_IValBaseType _target, int _targetstart, int _targetcount)
		{
			source = _source;
			sourcestart = _sourcestart;
			sourcecount = _sourcecount;
			target = _target;
			targetstart = _targetstart;
			targetcount = _targetcount;
		}

		/// <summary>
		/// 比较
		/// </summary>
		/// <param name="that">比较对象</param>
		/// <returns>比较结果</returns>
		public int CompareTo(DeltaValueRemap that)
		{
			int ret = 0;
			// Entries are ordered by source kind, then start, then count. The target is ignored,
			// so two entries over the same source span compare equal whatever they map to.
			if ((ret = source.CompareTo(that.Source)) != 0)
				return ret;
			if ((ret = sourcestart.CompareTo(that.SourceStart)) != 0)
				return ret;
			if ((ret = sourcecount.CompareTo(that.SourceCount)) != 0)
				return ret;
			return 0;
		}

		/// <summary>
		/// 比较
		/// </summary>
		/// <param name="that">比较对象</param>
		/// <returns>比较结果</returns>
		public int CompareTo(DeltaValue that)
		{
			// A result of 0 means the value lies inside the span; otherwise the entry sits above
			// (1) or below (-1) the value. With start 100 and count 50: index 99 gives 1, index
			// 120 gives 0, and index 150 gives -1. A different source kind is decided first by
			// enum order.
			int ret = source.CompareTo(that.E);
			if (ret != 0)
				return ret;
			if (that.Index < sourcestart)
				return 1;
			// The end of the span is exclusive: start + count is already outside.
			if (that.Index >= sourcestart + sourcecount)
				return -1;
			return 0;
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="v">源值</param>
		/// <returns></returns>
		public string Convert(DeltaValue v)
		{
			string ret = string.Empty;
			// The output is the target base's name followed by the shifted index. For example,
			// sourcestart 100, targetstart 0 and index 105 give the name followed by 5. For X and
			// Y, the shifted index is written through QConverters.SXY.ToSource instead of in plain
			// decimal.
			if (v.E == Enum_DeltaValue.X || v.E == Enum_DeltaValue.Y)
			{
				ret = string.Format(@"{0}{1}", target, QConverters.SXY.ToSource(targetstart + (v.Index - sourcestart)));
			}
			else
			{
				ret = string.Format(@"{0}{1}", target, targetstart + (v.Index - sourcestart));
			}
			// A bit-group count is put in front as "K" and the count, so a BWCount of 4 makes the
			// text start with "K4". The index-register suffix below is added after this, so the K
			// prefix stays at the front.
			if (v.BWCount > 0) ret = string.Format(@"K{0}{1}", v.BWCount, ret);
			// An E index register appends "V" and the register number, and an F register appends
			// "Z"; for example, E with EFIndex 3 adds "V3".
			if (v.EF == Enum_DeltaValue.E) ret = string.Format(@"{0}V{1}", ret, v.EFIndex);
			if (v.EF == Enum_DeltaValue.F) ret = string.Format(@"{0}Z{1}", ret, v.EFIndex);
			return ret;
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="v">源值</param>
		/// <param name="dat">数据类型</param>
		/// <returns></returns>
		public string Convert(DeltaValue v, Enum_IValDataType dat)
		{
			// When a C or T operand is used with any data type except BOOL, the output puts "V"
			// between the target name and the shifted index. That path skips the K prefix and the
			// V/Z suffix. BOOL operands and all other kinds fall through to the untyped Convert.
			if (v.E == Enum_DeltaValue.C || v.E == Enum_DeltaValue.T)
				if (dat != Enum_IValDataType.BOOL)
					return string.Format(@"{0}V{1}", target, targetstart + (v.Index - sourcestart));
			return Convert(v);
		}
	}

	/// <summary>
	/// 单点映射
	/// </summary>
	public class DeltaValueRemapPoint : IComparable<DeltaValue>, IComparable<DeltaValueRemapPoint>
	{
		/// <summary>
		/// 源
		/// </summary>
		private Enum_DeltaValue source;
		public Enum_DeltaValue Source
		{
			get { return source; }
		}
		/// <summary>
		/// 源下标
		/// </summary>
		private int sourceindex;
		public int SourceIndex
		{
			get { return sourceindex; }
		}
		/// <summary>
		/// 目标
		/// </summary>
		private Enum_IValBaseType target;
		public Enum_IValBaseType Target
		{
			get { return target; }
		}
		/// <summary>
		/// 目标下标
		/// </summary>
		private int targetindex;
		public int TargetIndex
		{
			get { return targetindex; }
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_source">源</param>
		/// <param name="_sourceindex">源下标</param>
		/// <param name="_target">目标</param>
		/// <param name="_targetindex">目标下标</param>
		public DeltaValueRemapPoint(Enum_DeltaValue _source, int _sourceindex,
			Enum_IValBaseType _target, int _targetindex)
		{
			source = _source;
			sourceindex = _sourceindex;
			target = _target;
			targetindex = _targetindex;
		}

		/// <summary>
		/// 比较
		/// </summary>
		/// <param name="that">比较对象</param>
		/// <returns>比较结果</returns>
		public int CompareTo(DeltaValueRemapPoint that)
		{
			int ret = 0;
			// Points are ordered by source kind, then index. The target does not take part in the
			// comparison.
			if ((ret = source.CompareTo(that.Source)) != 0)
				return ret;
			if ((ret = sourceindex.CompareTo(that.SourceIndex)) != 0)
				return ret;
			return 0;
		}

		/// <summary>
		/// 比较
		/// </summary>
		/// <param name="that">比较对象</param>
		/// <returns>比较结果</returns>
		public int CompareTo(DeltaValue that)
		{
			int ret = source.CompareTo(that.E);
			if (ret != 0)
				return ret;
			// The result is positive when this point's index is greater than the value's index,
			// and 0 only for the exact address.
			return sourceindex.CompareTo(that.Index);
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="v">源值</param>
		/// <returns></returns>
		public string Convert(DeltaValue v)
		{
			// The text always uses the fixed targetindex, whatever the value's own index is. Only
			// the K prefix and the V/Z suffix depend on the value.
			string ret = string.Format(@"{0}{1}", target, targetindex);
			if (v.BWCount > 0) ret = string.Format(@"K{0}{1}", v.BWCount, ret);
			if (v.EF == Enum_DeltaValue.E) ret = string.Format(@"{0}V{1}", ret, v.EFIndex);
			if (v.EF == Enum_DeltaValue.F) ret = string.Format(@"{0}Z{1}", ret, v.EFIndex);
			return ret;
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="v">源值</param>
		/// <param name="dat">数据类型</param>
		/// <returns></returns>
		public string Convert(DeltaValue v, Enum_IValDataType dat)
		{
			if (v.E == Enum_DeltaValue.C || v.E == Enum_DeltaValue.T)
				if (dat != Enum_IValDataType.BOOL)
				{
					// A non-BOOL C or T operand ignores the configured target base. It writes CV
					// for counters and TV for timers, followed by targetindex, with no prefix or
					// suffix.
					Enum_IValBaseType bas = Enum_IValBaseType.CV;
					if (v.E == Enum_DeltaValue.T) bas = Enum_IValBaseType.TV;
					return string.Format(@"{0}{1}", bas, targetindex);
				}
			return Convert(v);
		}
	}
}
