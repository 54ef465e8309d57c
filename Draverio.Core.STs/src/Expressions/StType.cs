/*
 * Pairs a modifier kind with a data type. The one-argument constructor chooses the kind:
 * StTypeDataType when the data type is non-null and a base type, otherwise StTypeRefType, so a
 * null data type ends up as StTypeRefType. Clone copies the kind and clones the data type.
 * CompareTo orders by kind first and by data type only when the kinds are equal.
 */
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.STs.Expressions
{
    /// <summary>
    /// 带有修饰符的数据类型
    /// </summary>
    public class StType:IStType
    {
        /// <summary>
        /// 修饰符类型
        /// </summary>
        protected Enum_StType e;
        /// <summary>
        /// 数据类型
        /// </summary>
        protected IStDataType datatype;

        /// <summary>
        /// 创建带有修饰符的数据类型
        /// </summary>
        /// <param name="_e"></param>
        /// <param name="_datatype"></param>
        public StType(Enum_StType _e, IStDataType _datatype)
        {
            this.e = _e;
            this.datatype = _datatype;
        }

        /// <summary>
        /// 创建带有修饰符的数据类型
        /// </summary>
        /// <param name="_datatype"></param>
        public StType(IStDataType _datatype)
            : this(_datatype != null && _datatype.IsBaseType() ? Enum_StType.StTypeDataType : Enum_StType.StTypeRefType, _datatype)
        {
        }

        /// <summary>
        /// 修饰符类型
        /// </summary>
        public Enum_StType E
        {
            get { return this.e; }
            set { this.e = value; }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public IStDataType DataType
        {
            get { return this.datatype; }
            set { this.datatype = value; }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public IStType Clone()
        {
            // Calls Clone on the data type, so the data type must be non-null here.
            return new StType(this.e, this.datatype.Clone());
        }

        public int CompareTo(IStType that)
        {
            // The kind comparison decides first, and any nonzero result is returned at once.
            int n = this.e.CompareTo(that.E);
            if (n != 0)
            {
                return n;
            }
            // Equal kinds fall back to comparing the data types.
            return this.datatype.CompareTo(that.DataType);
        }
    }
}
