/*
 * Models an ARRAY type as a list of index ranges plus an element type, and computes its size, text
 * form, ordering and C type from those two parts. TotalElements multiplies the spans of the ranges
 * whose bounds are both constants, and MemoryOccupied scales that count by the element size.
 * IsArrayWithVisitLevel and ToCDataType account for the array's own dimensions, then recurse into
 * the element type. The scalar classification overrides here all return false, and CompareTo
 * places arrays after plain types and before pointers.
 */
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个数组数据类型。
    /// </summary>
    public class StDataTypeArray : StDataType, IStDataTypeArray
    {

        /// <summary>
        /// Holds one entry per dimension, in declaration order. The list is exposed live through
        /// Ranges, so callers add dimensions by adding to that list.
        /// </summary>
        private List<StDataTypeArrayRange> ranges;
        /// <summary>
        /// The element type may be null. In that case sizing assumes 4 bytes per element,
        /// ToCDataType yields "void*", and CompareTo sorts this array before one that has an
        /// element type.
        /// </summary>
        private StDataType aof;

        /// <summary>
        /// 获取每组区间表达式的集合。
        /// </summary>
        public IList<StDataTypeArrayRange> Ranges
        {
            get
            {
                return ranges;
            }
        }

        /// <summary>
        /// 获取或设置数组中每个元素的数据类型。
        /// </summary>
        public StDataType Of
        {
            get
            {
                return aof;
            }
            set
            {
                aof = value;
            }
        }

        /// <summary>
        /// 获取数组中每个元素的数据类型。
        /// </summary>
        IStDataType IStDataTypeArray.Of
        {
            get
            {
                return Of;
            }
        }

        /// <summary>
        /// 获取最终计算出来的数据总数。
        /// </summary>
        public Int32 TotalElements
        {
            get
            {
                Int32 result = 1;
                // Example: ranges 1..3 and 0..4 give (3-1+1)*(4-0+1) = 15. A range with a
                // non-constant bound contributes no factor, and an array with no ranges reports 1.
                for (int i = 0; i < Count; i++)
                {
                    IStDataTypeArrayRange range = this[i];
                    if (range != null && range.Min is IStConst && range.Max is IStConst)
                    {
                        IStConst min = (IStConst)range.Min;
                        IStConst max = (IStConst)range.Max;
                        result *= max.GetInt() - min.GetInt() + 1;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 获取此数据类型所占的内存字节数。
        /// </summary>
        public override Int32 MemoryOccupied
        {
            get
            {
                // Example: 15 INT elements give 15*2 = 30 bytes. A null element type counts as 4
                // bytes per element.
                return TotalElements * (Of?.MemoryOccupied ?? 4);
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StDataTypeArray(IStCore _core) : base(_core)
        {
            this.ranges = new List<StDataTypeArrayRange>();
        }

        /// <summary>
        /// 获取字符串型表示。
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // Builds the form ARRAY[min..max,min..max] OF element from each bound expression's own
            // ToString. The comma test compares by reference with the first range, so a comma
            // precedes each later range. With no ranges the loop body never runs, so Ranges[0] is
            // never read.
            StringBuilder builder = new StringBuilder();
            builder.Append("ARRAY[");
            foreach (StDataTypeArrayRange range in this.Ranges)
            {
                if (range != Ranges[0])
                    builder.Append(",");
                builder.Append(range.Min);
                builder.Append("..");
                builder.Append(range.Max);
            }
            builder.Append("] OF ");
            // A null element type appends nothing, so the text ends in "OF ".
            builder.Append(this.Of);
            return builder.ToString();
        }

        /// <summary>
        /// 获取数组区间的个数。
        /// </summary>
        public Int32 Count
        {
            get
            {
                return ranges.Count();
            }
        }

        /// <summary>
        /// 按照序号获取对应序号的区间。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IStDataTypeArrayRange this[Int32 id]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (id < 0 || id >= Count)
                    return null;
                return ranges[id];
            }
        }

        /// <summary>
        /// 使用指定的数值数据类型与当前数值数据类型相比较。
        /// </summary>
        /// <param name="_that"></param>
        /// <returns>
        /// 当小于 0 时，表示当前对象小于 obj； 当等于 0 时，表示当前对象等于 obj；当大于 0 时，表示当前对象大于 obj。
        /// </returns>
        public override Int32 CompareTo(IStDataType _that)
        {
            // Pointers rank above arrays and arrays rank above plain types, matching the base
            // CompareTo and StDataTypePointer.CompareTo.
            if (_that is IStDataTypePointer)
                return -1;
            if (!(_that is IStDataTypeArray))
                return 1;
            IStDataTypeArray that = (IStDataTypeArray)_that;
            if (Of == null && that.Of == null)
                return 0;
            if (Of == null)
                return -1;
            if (that.Of == null)
                return 1;
            // The ordering keys, in turn, are the element type, the number of dimensions, and then
            // each dimension's Min and Max. For example, ARRAY[1..3] OF INT against ARRAY[1..5] OF
            // INT ties on element type, count and Min, and the result comes from the two Max
            // texts.
            Int32 result = Of.CompareTo(that.Of);
            if (result != 0)
                return result;
            result = Count.CompareTo(that.Count);
            if (result != 0)
                return result;
            for (int i = 0; i < Count; i++)
            {
                IStDataTypeArrayRange src = this[i];
                IStDataTypeArrayRange target = that[i];
                // A null range or null bound sorts before a non-null one. A pair that is null on
                // both sides is passed over as equal.
                if (src != null || target != null)
                {
                    if (src == null)
                        return -1;
                    if (target == null)
                        return 1;
                    if (src.Min != null || target.Min != null)
                    {
                        if (src.Min == null)
                            return -1;
                        if (target.Min == null)
                            return 1;
                        // Bounds are compared as text with culture-sensitive ordering, not as
                        // numeric values.
                        result = src.Min.ToString().CompareTo(target.Min.ToString());
                        if (result != 0)
                            return result;
                    }
                    if (src.Max != null || target.Max != null)
                    {
                        if (src.Max == null)
                            return -1;
                        if (target.Max == null)
                            return 1;
                        result = src.Max.ToString().CompareTo(target.Max.ToString());
                        if (result != 0)
                            return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 克隆一份副本。
        /// </summary>
        /// <returns></returns>
        public override IStDataType Clone()
        {
            StDataTypeArray result = new StDataTypeArray(core);
            // AddRange copies the range references, so the clone shares its StDataTypeArrayRange
            // objects with this array. A bound changed through one array is seen by both, while
            // adding or removing ranges affects only one list.
            result.ranges.AddRange(ranges);
            // The element type is cloned deeply. The as-cast keeps the result only when the clone
            // is a StDataType, which is the case for the Clone overrides in these classes.
            result.aof = Of?.Clone() as StDataType;
            result.Text = Text;
            return result;
        }

        /// <summary>
        /// 确定此数据类型是否基础数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsBaseType()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否整数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsInteger()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否不带符号的整数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsUnsigned()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否实浮点数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsReal()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否布尔型的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsBoolean()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否时间数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsTime()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否日期数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsDate()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否指定层数的数组数据类型。
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public override Boolean IsArrayWithVisitLevel(Int32 level)
        {
            // Example: with two ranges, level 1 is false and level 2 is true. Level 3 asks the
            // element type for level 1, which is true for STRING and for an array or pointer
            // element that matches at level 1.
            if (level < ranges.Count())
                return false;
            if (level == ranges.Count())
                return true;
            return Of?.IsArrayWithVisitLevel(level - ranges.Count()) ?? false;
        }

        /// <summary>
        /// 将当前数据类型转换为C语言的数据类型。
        /// </summary>
        /// <returns></returns>
        public override String ToCDataType()
        {
            // Each array layer adds one "*": ARRAY OF INT gives "int16_t*" and ARRAY OF STRING
            // gives "char**".
            if (Of == null)
                return "void*";
            return Of.ToCDataType() + "*";
        }
    }
}
