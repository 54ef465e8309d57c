/*
 * CodeSys data type made of a base kind E, the block for block types and a string capacity,
 * refined by a list of converters such as the pointer and array layers. Each converter reports
 * through MemoryOccupyChange how it turns a unit size into a new size. The Is methods classify the
 * type, and ToCType gives its C spelling.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.Values
{

    /// <summary>
    /// <para/>数据类型，如果是pointer就必须附带arraylist
    /// <para/>指针是不能展开的
    /// <para/>数组= 0..1
    /// <para/>结构体 = 0..n : 基础类型 : 但嵌套结构体？
    /// <para/>字符串 = 0..n : 基础类型：：ByteArray。但常量赋值需要字面量
    /// </summary>
    public interface ICsDataType : IComparable<ICsDataType>
    {
        Enum_CsDataType E { get; }

        IPou Block { get; }

        int StringCapacity { get; }


        IList<ICsDataTypeConverter> Converters { get; }

        int MemoryOccupied { get; }


        ICsDataType Clone();


        bool IsPointer();

        bool IsInteger();

        bool IsUnsigned();

        bool IsReal();

        /// <summary>
        /// 由Block子节点或Struct子节点引用，自动判断
        /// </summary>
        /// <returns></returns>
        bool IsStruct();

        bool IsFunctionBlock();

        bool IsBoolean();

        bool IsArray();

        bool IsArrayWithVisitLevel(int level);

        bool IsTime();

        bool IsDate();

        string ToCType();

    }
}
