namespace Draverio.View.Programs.FuncBlocks.Completes
{
    // 枚举类
    // 代码补全的触发设备
    // 2024/7/11
    // 2024/11/12 更名

    /// <summary>
    /// 代码补全选择触发设备
    /// </summary>
    public enum Enum_CodeCompleteView_Device
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,


        /// <summary>
        /// 鼠标
        /// </summary>
        Mouse = 1,
        
        /// <summary>
        /// 键盘
        /// </summary>
        Keyboard = 2,
    }

}
