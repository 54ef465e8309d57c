/*
 * Models a pointer type as a target type held in To, and derives its text, ordering, indexing
 * depth and C type. ToString and CompareTo work through the target. IsArrayWithVisitLevel spends
 * one level on the pointer before recursing into To. The pointer counts as a base type and as a
 * pointer. Its other classifications and MemoryOccupied are inherited from StDataType, so they
 * depend on this object's own Text rather than on the target.
 */
using Draverio.Common.Programs.STs;
using System;
using System.Text;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个指针数据类型。
    /// </summary>
    public class StDataTypePointer : StDataType, IStDataTypePointer
    {

        private StDataType pto;

        /// <summary>
        /// 获取或设置指针所指向的数据类型。
        /// </summary>
        public StDataType To
        {
            get
            {
                return pto;
            }
            set
            {
                this.pto = value;
            }
        }

        /// <summary>
        /// 获取指针所指向的数据类型。
        /// </summary>
        IStDataType IStDataTypePointer.To
        {
            get
            {
                return To;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StDataTypePointer(IStCore _core) : base(_core)
        {
        }

        /// <summary>
        /// 获取字符串型表示。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Yields "POINTER OF " followed by the target's text; with a null target nothing
            // follows.
            builder.Append("POINTER OF ");
            builder.Append(To);
            return builder.ToString();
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
            // Any non-pointer ranks below a pointer. Two pointers compare by their targets, and a
            // null target sorts first.
            if (!(_that is IStDataTypePointer))
                return 1;
            IStDataTypePointer that = (IStDataTypePointer)_that;
            if (To == null && that.To == null)
                return 0;
            if (To == null)
                return -1;
            if (that.To == null)
                return 1;
            Int32 result = To.CompareTo(that.To);
            if (result != 0)
                return result;
            return 0;
        }

        /// <summary>
        /// 克隆一份副本。
        /// </summary>
        /// <returns></returns>
        public override IStDataType Clone()
        {
            return new StDataTypePointer(core)
            {
                pto = To?.Clone() as StDataType,
                Text = Text
            };
        }

        /// <summary>
        /// 确定此数据类型是否基础数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsBaseType()
        {
            return true;
        }

        /// <summary>
        /// 确定此数据类型是否指针数据类型。
        /// </summary>
        /// <returns></returns>
        public override Boolean IsPointer()
        {
            return true;
        }

        /// <summary>
        /// 确定此数据类型是否指定层数的数组数据类型。
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public override Boolean IsArrayWithVisitLevel(Int32 level)
        {
            // Level 0 is false because the pointer itself must be followed once. Example: a
            // pointer to STRING is true at level 2, because STRING answers true for level 1.
            if (level < 1)
                return false;
            return To?.IsArrayWithVisitLevel(level - 1) ?? false;
        }

        /// <summary>
        /// 将当前数据类型转换为C语言的数据类型。
        /// </summary>
        /// <returns></returns>
        public override String ToCDataType()
        {
            // Starts from the mapping of this object's own Text, not of To, then adds one "*".
            // With a null Text the base yields "int*", so this returns "int**".
            return base.ToCDataType() + "*";
        }
    }
}
