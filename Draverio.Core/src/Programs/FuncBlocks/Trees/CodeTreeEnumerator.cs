using System;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    /// <summary>
    /// 代码树变换属性的枚举。
    /// </summary>
    public enum Enum_CodeTreeHandle : int
    {
        /// <summary>
        /// Zero is the default value. The other members take the consecutive values 1 to 3 and are
        /// alternatives, not flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// 代码树结点将转换成单输出模式
        /// </summary>
        Single,
        /// <summary>
        /// 代码树结点将转换成双输出模式
        /// </summary>
        Pair,
        /// <summary>
        /// 代码树结点将转换成高阻模式
        /// </summary>
        High,
    }

    /// <summary>
    /// 对代码树成组连接时使用的枚举。
    /// </summary>
    public enum Enum_CodeTreePairHandle : int
    {
        /// <summary>
        /// 该代码树将被保留，将继续拖动度量后连接。
        /// </summary>
        Hold = 0,
        /// <summary>
        /// 该代码树将度量并连接。
        /// </summary>
        Already,
        /// <summary>
        /// 该代码树将度量并删除。
        /// </summary>
        Destroy,
    }

    /// <summary>
    /// 代码树变换时度量属性值的记录。
    /// </summary>
    public enum Enum_CodeTreeMeasure : int
    {
        /// <summary>
        /// The values are powers of two so they can be combined. For example, Measured |
        /// RightDestroy = 5.
        /// </summary>
        None = 0,
        /// <summary>
        /// 已经度量过
        /// </summary>
        Measured = 1,
        /// <summary>
        /// 左侧将被删除
        /// </summary>
        LeftDestroy = 2,
        /// <summary>
        /// 右侧将被删除
        /// </summary>
        RightDestroy = 4,
    }

    /// <summary>
    /// 标记代码树结点可能有发生的结构变换
    /// </summary>
    public enum Enum_CodeTreeArrange : int
    {
        /// <summary>
        /// 无改变，可克隆
        /// </summary>
        None = 0,
        /// <summary>
        /// 头部改变，变换表达式
        /// </summary>
        HeaderChanged,
        /// <summary>
        /// 参数区改变
        /// </summary>
        VariableZoneChanged,
    }
}
