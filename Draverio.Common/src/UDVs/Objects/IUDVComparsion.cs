using System;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV comparsion
    /// 
    /// UDV 比较运算
    /// </summary>
    public interface IUDVComparsion : IUDVValue<bool>
    {
        /// <summary>
        /// Left operand
        /// 
        /// 左操作数
        /// </summary>
        IUDVValue Operand0 { get; set; }

        /// <summary>
        /// Right operand
        /// 
        /// 右操作数
        /// </summary>
        IUDVValue Operand1 { get; set; }

        /// <summary>
        /// Comparsion operator
        /// 
        /// 比较运算符
        /// </summary>
        Enum_UDVComparsion Operator { get; set; }
    }

    /// <summary>
    /// UDV comparsion
    /// 
    /// UDV 比较运算
    /// </summary>
    /// <typeparam name="T">Operand's type, 操作数的类型</typeparam>
    public interface IUDVComparsion<T> : IUDVComparsion where T : IComparable<T>
    {
        /// <summary>
        /// Left operand
        /// 
        /// 左操作数
        /// </summary>
        new IUDVValue<T> Operand0 { get; set; }

        /// <summary>
        /// Right operand
        /// 
        /// 右操作数
        /// </summary>
        new IUDVValue<T> Operand1 { get; set; }
    }
}
