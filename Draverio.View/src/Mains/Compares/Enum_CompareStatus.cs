namespace Draverio.View.Mains.Compares
{
    // 枚举类
    // 一条比较项目(对于状态) 
    // 2024/9/12
    // 2024/10/8 更名

    /// <summary>
    /// 行突出色索引
    /// </summary>
    public enum Enum_CompareStatus
    {
        /// <summary>
        /// 新增
        /// </summary>
        New = 0,

        /// <summary>
        /// 删减
        /// </summary>
        Remove = 1,

        /// <summary>
        /// 修改
        /// </summary>
        Change = 2,
    }

}
