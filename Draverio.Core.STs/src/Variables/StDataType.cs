/*
 * Describes a Structured Text elementary type by its keyword text, and derives its byte size, C
 * type name, classification predicates and ordering from that text. Each keyword lookup
 * upper-cases Text first, so "int" and "INT" behave alike. The keyword switches treat a null Text
 * like an unknown keyword, while MemoryOccupied returns 0 for null or empty text. Array and
 * pointer types derive from this class and override the members whose answer depends on structure
 * rather than text. Across the three classes, CompareTo orders plain types before arrays and
 * arrays before pointers.
 */
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个ST语言中的基本数据类型。
    /// </summary>
    public class StDataType : StObject, IStDataType
    {

        private String text;

        /// <summary>
        /// 获取或设置此对象所描述的数据类型。
        /// </summary>
        public String Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StDataType(IStCore _core) : base(_core)
        {
        }

        /// <summary>
        /// 获取字符串型表示。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the keyword as stored, without upper-casing, and null when no text is set.
            return Text;
        }

        /// <summary>
        /// 获取此数据类型所占的内存字节数。
        /// </summary>
        public virtual Int32 MemoryOccupied
        {
            get
            {
                // Null or empty text counts as zero bytes, which differs from an unrecognised
                // keyword; that falls to the default of 4.
                if (String.IsNullOrEmpty(Text))
                    return 0;
                // The lookup ignores case, so "dint" upper-cases to "DINT" and yields 4. TIME,
                // TIME_OF_DAY and DATE take 4 bytes and DATE_AND_TIME takes 8. The short spelling
                // DT has no case here and so gets the default.
                switch (Text.ToUpper())
                {
                    case "BOOL":
                        return 1;
                    case "INT":
                    case "UINT":
                    case "WORD":
                        return 2;
                    case "DINT":
                    case "UDINT":
                    case "DWORD":
                        return 4;
                    case "LINT":
                    case "ULINT":
                    case "LWORD":
                        return 8;
                    case "REAL":
                        return 4;
                    case "LREAL":
                        return 8;
                    case "CHAR":
                        return 1;
                    case "TIME":
                        return 4;
                    case "TIME_OF_DAY":
                        return 4;
                    case "DATE":
                        return 4;
                    case "DATE_AND_TIME":
                        return 8;
                    // Any other keyword, including STRING, is sized at 4 bytes.
                    default:
                        return 4;
                }
            }
        }

        /// <summary>
        /// 使用指定的数值数据类型与当前数值数据类型相比较。
        /// </summary>
        /// <param name="that">参与比较的数据类型。</param>
        /// <returns>
        /// 当小于 0 时，表示当前对象小于 obj； 当等于 0 时，表示当前对象等于 obj；当大于 0 时，表示当前对象大于 obj。
        /// </returns>
        public virtual Int32 CompareTo(IStDataType that)
        {
            // Arrays and pointers always rank above a plain type. Their own CompareTo overrides
            // return +1 against a plain type, so comparing in either direction gives consistent
            // signs.
            if (that is IStDataTypeArray)
                return -1;
            if (that is IStDataTypePointer)
                return -1;
            // The argument must be non-null, because its Text is read. An empty or null text sorts
            // before any named type, and two unnamed types compare equal.
            if (String.IsNullOrEmpty(text) && String.IsNullOrEmpty(that.Text))
                return 0;
            if (String.IsNullOrEmpty(text))
                return -1;
            if (String.IsNullOrEmpty(that.Text))
                return 1;
            // Uses culture-sensitive string comparison of the upper-cased names, so "Int" and
            // "INT" compare equal while "DINT" sorts before "INT".
            return text.ToUpper().CompareTo(that.Text.ToUpper());     // 忽略大小写进行比较。
        }

        /// <summary>
        /// 克隆一份副本。
        /// </summary>
        /// <returns></returns>
        public virtual IStDataType Clone()
        {
            // Creates a new object on the same core with only the keyword copied; subclasses
            // override this to copy their structure as well.
            return new StDataType(core) { Text = Text };
        }

        /// <summary>
        /// 确定此数据类型是否基础数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsBaseType()
        {
            // A null Text becomes a null switch value, which matches no case and returns false.
            // STRING and the time and date keywords are not counted as base types here.
            switch (Text?.ToUpper())
            {
                case "BOOL":
                case "INT":
                case "UINT":
                case "WORD":
                case "DINT":
                case "UDINT":
                case "DWORD":
                case "LINT":
                case "ULINT":
                case "LWORD":
                case "REAL":
                case "LREAL":
                case "CHAR":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否整数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsInteger()
        {
            switch (Text?.ToUpper())
            {
                case "INT":
                case "UINT":
                case "WORD":
                case "DINT":
                case "UDINT":
                case "DWORD":
                case "LINT":
                case "ULINT":
                case "LWORD":
                    return true;
                // The time and date keywords, including the short form DT, are also reported as
                // integers.
                case "TIME":
                case "TIME_OF_DAY":
                case "DATE":
                case "DATE_AND_TIME":
                case "DT":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否不带符号的整数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsUnsigned()
        {
            switch (Text?.ToUpper())
            {
                case "UINT":
                case "WORD":
                case "UDINT":
                case "DWORD":
                case "ULINT":
                case "LWORD":
                    return true;
                // The time and date keywords are also reported as unsigned, in line with their
                // uint32_t mapping in ToCDataType.
                case "TIME":
                case "TIME_OF_DAY":
                case "DATE":
                case "DATE_AND_TIME":
                case "DT":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否实浮点数格式的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsReal()
        {
            switch (Text?.ToUpper())
            {
                case "REAL":
                case "LREAL":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否指针数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsPointer()
        {
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否布尔型的基本数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsBoolean()
        {
            switch (Text?.ToUpper())
            {
                case "BOOL":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否时间数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsTime()
        {
            switch (Text?.ToUpper())
            {
                // TIME_OF_DAY counts as a time but not as a date, while DATE_AND_TIME and DT are
                // classed only by IsDate.
                case "TIME":
                case "TIME_OF_DAY":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否日期数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsDate()
        {
            switch (Text?.ToUpper())
            {
                case "DATE":
                case "DATE_AND_TIME":
                case "DT":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 确定此数据类型是否指定层数的数组数据类型。
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public virtual Boolean IsArrayWithVisitLevel(Int32 level)
        {
            // A STRING counts as one level of indexing, so it answers true only for level 1. Any
            // other plain type answers true only for level 0, where no indexing remains.
            // StDataTypeArray and StDataTypePointer subtract their own levels and then recurse
            // into this method.
            if (Text?.ToUpper() == "STRING")
                return level == 1;
            return level == 0;
        }

        /// <summary>
        /// 确定此数据类型是否字符串类型。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean IsString()
        {
            if (Text?.ToUpper() == "STRING")
                return true;
            return false;
        }

        /// <summary>
        /// 将当前数据类型转换为C语言的数据类型。
        /// </summary>
        /// <returns></returns>
        public virtual String ToCDataType()
        {
            // Maps each keyword to a fixed-width C type. For example, "lreal" gives "double",
            // STRING gives "char*", and every time and date keyword, including DATE_AND_TIME,
            // gives uint32_t.
            switch(Text?.ToUpper())
            {
                case "BOOL":
                    return "uint8_t";
                case "INT":
                    return "int16_t";
                case "UINT":
                    return "uint16_t";
                case "WORD":
                    return "uint16_t";
                case "DINT":
                    return "int32_t";
                case "UDINT":
                    return "uint32_t";
                case "DWORD":
                    return "uint32_t";
                case "LINT":
                    return "int64_t";
                case "ULINT":
                    return "uint64_t";
                case "LWORD":
                    return "uint64_t";
                case "REAL":
                    return "float";
                case "LREAL":
                    return "double";
                case "CHAR":
                    return "char";
                case "STRING":
                    return "char*";
                case "TIME":
                    return "uint32_t";
                case "TIME_OF_DAY":
                    return "uint32_t";
                case "DATE":
                    return "uint32_t";
                case "DATE_AND_TIME":
                    return "uint32_t";
                case "DT":
                    return "uint32_t";
                // A null or unrecognised keyword maps to "int*", and StDataTypePointer appends one
                // more "*" to whatever this returns.
                default:
                    return "int*";
            }
        }
    }
}
