namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// This enum lists the kinds of block.
    /// </summary>
    public enum Enum_Block
    {
        /// <summary>
        /// 程序块
        /// </summary>
        Program,

        /// <summary>
        /// 函数块
        /// </summary>
        Function,

        /// <summary>
        /// 功能快
        /// </summary>
        FunctionBlock,

        /// <summary>
        /// 算子
        /// </summary>
        Operator,

        /// <summary>
        /// 转换函数
        /// </summary>
        Converter,

        /// <summary>
        /// 基础类型
        /// </summary>
        BaseType
    }
}
