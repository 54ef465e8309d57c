namespace Draverio.View.Mains.Windows
{
    // 枚举类
    // 停靠区状态
    // 2024/8/11
    /// <summary>
    /// 停靠区状态
    /// </summary>
    public enum Enum_DockStatus
    {
        /// <summary>
        /// 起始界面
        /// </summary>
        Startup = 0,

        /// <summary>
        /// 编辑
        /// </summary>
        Edit = 1,

        /// <summary>
        /// SFC编辑
        /// </summary>
        Sfc = 2,

        /// <summary>
        /// 监控
        /// </summary>
        Monitor = 3,

        /// <summary>
        /// SFC监控
        /// </summary>
        Sfc_Monitor = 4,

        /// <summary>
        /// CodeSys编辑
        /// </summary>
        CodeSys_Edit = 5,

        /// <summary>
        /// CodeSys监控
        /// </summary>
        CodeSys_Monitor = 6,

        /// <summary>
        /// 工程比较
        /// </summary>
        Compare = 7,

        /// <summary>
        /// CAD工具
        /// </summary>
        CAD = 8,

        /// <summary>
        /// 模块编辑工具
        /// </summary>
        UDV = 9,

        /// <summary>
        /// 模块编辑工具全屏
        /// </summary>
        UDV_FullScreen = 10,

        /// <summary>
        /// 扩展
        /// </summary>
        Extension = 11,
    }

}
