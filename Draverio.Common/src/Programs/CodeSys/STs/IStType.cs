/*
 * Category E of a checked ST subexpression together with its data type. Types can be compared and
 * cloned, and the error checker and value analoger pass them between operator stages as both
 * inputs and results.
 */
using Draverio.Common.Programs.CodeSys.Values;
using System;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStType : IComparable<IStType>
    {
        Enum_StType E { get; }

        ICsDataType DataType { get; }

        IStType Clone();

    }

    public enum Enum_StType
    {
        // 静态取得值
        Value,

        Object,

        // 以下情况不能赋值右值：：只有调用了，才决定能不能左值
        /// <summary>
        /// 非void，如函数func()，但单纯func不行吧。
        /// </summary>
        Method,

        // 以下情况不能参与符号运算，以下情况如果作为右值，需要转换：：任何使用它们的地方，都应该由上级进行控制判断。

        /// <summary>
        /// void，func()作为语句单独存在
        /// </summary>
        MethodVoid,

        /// <summary>
        /// 它为块语句留余地。也就是block1。
        /// </summary>
        CalcBlock,

        /// <summary>
        /// 它为元语句留余地。
        /// </summary>
        Control,
        PRIMARY,
        EXPR,
        ADDRESS,
        ARRAY,
        Struct,
        TYPE,
        FUNCTION,
        VOID,
        PouName,
        CallOfLib,
    }

}
