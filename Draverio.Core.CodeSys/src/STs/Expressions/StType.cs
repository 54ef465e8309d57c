/*PATH:Draverio.Core/CodeSys/STs/Expressions/StType.cs*/
using System;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Expressions
{    
    /// <summary>
    /// Pairs an expression kind with a data type. Ordering compares the kind first and then the
    /// data type.
    /// </summary>
    public class StType : IStType
    {
        protected Enum_StType e;
        protected ICsDataType datatype;

        public StType(Enum_StType _e, ICsDataType _datatype)
        {
            e = _e;
            datatype = _datatype;
        }
        /// <summary>
        /// Struct, function-block and array data types get the Struct kind. Everything else gets
        /// Value, including a null data type.
        /// </summary>
        public StType(ICsDataType _datatype) : this((_datatype != null && _datatype.IsStruct()) || (_datatype != null && _datatype.IsFunctionBlock()) || (_datatype != null && _datatype.IsArray()) ? Enum_StType.Struct : Enum_StType.Value, _datatype) { }

        public Enum_StType E
        {
            get
            {
                return this.e;
            }

            set
            {
                this.e = value;
            }
        }

        public ICsDataType DataType
        {
            get
            {
                return this.datatype;
            }

            set
            {
                this.datatype = value;
            }
        }

        /// <summary>
        /// The data type is cloned, so the copy and the original do not share it.
        /// </summary>
        public IStType Clone()
        {
            return new StType(e, datatype.Clone());
        }

        public int CompareTo(IStType that)
        {
            // The enum order of the kind decides first. Only equal kinds fall through to the data
            // type's own comparison.
            int c1 = e.CompareTo(that.E);
            if (c1 != 0) { return c1; }
            return datatype.CompareTo(that.DataType);
        }
    }
}
