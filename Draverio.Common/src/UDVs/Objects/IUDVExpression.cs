namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV expression
    /// 
    /// UDV 通用表达式
    /// 
    /// 1. Operands are which implamented IUDVValue
    /// 2. The parentheses use as the partitioning  in the expression are only as prioritize
    /// 3. In operands have only corresponding operators have valid, more operators turn to be invalid
    /// 
    /// 1. 操作数为实现了IUDVValue的类的实例
    /// 2. 小括号作为表达式中的分割符时仅作为优先
    /// 3. 操作数中仅有相应的运算符有效，多余的运算符失效
    /// </summary>
    public interface IUDVExpression : IUDVValue
    {
        /// <summary>
        /// Operator
        /// 
        /// 运算符
        /// </summary>
        UDVOperator Operator { get; set; }

        /// <summary>
        /// Get operand count
        /// 
        /// 获取操作数的数量
        /// </summary>
        /// <returns>The count of operands, 操作数的数量</returns>
        int GetOperandCount();

        /// <summary>
        /// Get a specific operand
        /// 
        /// 获取指定的操作数
        /// </summary>
        /// <param name="id">The operand's position, 操作数的位置</param>
        /// <returns>The operand, 操作数</returns>
        IUDVValue GetOperand(int id);
    }

    /// <summary>
    /// UDV expression of type T, whose operands are values of T
    /// 
    /// 类型为 T 的 UDV 通用表达式，操作数为 T 类型的值
    /// </summary>
    public interface IUDVExpression<T> : IUDVExpression, IUDVValue<T>, Draverio.Common.Collection.IQList<IUDVValue<T>>
    {
    }
}
