/*
 * One DXF group as a value type: an integer group code and its value as text, with the value's
 * type derived from the code's range.
 */
using System;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示 DXF 的语句条目。
    /// </summary>
    internal struct DxfStmt
    {
        /// <summary>
        /// 表示状态码。
        /// </summary>
        public int Code;
        /// <summary>
        /// 数据的文本形式。
        /// </summary>
        public string Data;
        /// <summary>
        /// 获取将此对象以文本形式返回。
        /// </summary>
        /// <returns>返回文本。</returns>
        public override string ToString()
        {
            return $"{Code} {Data}";
        }
        /// <summary>
        /// 表示数据类型。
        /// </summary>
        public Enum_DxfDataType DataType
        {
            get
            {
                // Below 10 is String, 10–59 Double, 60–79 Int16, 80–99 Int32, and anything else
                // String. For example, 40 is Double, 62 is Int16, and 100 or a negative code is
                // String.
                if (Code < 10) return Enum_DxfDataType.String;
                if (Code < 60) return Enum_DxfDataType.Double;
                if (Code < 80) return Enum_DxfDataType.Int16;
                if (Code < 100) return Enum_DxfDataType.Int32;
                return Enum_DxfDataType.String;
            }
        }
    }
}
