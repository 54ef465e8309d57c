namespace Draverio.View.Mains.Compares
{
    // 枚举类
    // 一条比较序列(对于类型) 
    // 2024/9/12
    // 2024/10/8 更名

    /// <summary>
    /// 比较区域索引
    /// </summary>
    public enum Enum_CompareSeries
    {
        /// <summary>
        /// 程序
        /// </summary>
        Programs,

        //程序块
        FuncBlocks,

        // 模块
        Modbuses,

        // PLC参数
        PlcParameters,
    }
}
