namespace Draverio.MarkDown.FBDs
{
    /// <summary>
    /// FBD代码块文本绘制
    /// </summary>
    public enum Enum_MMDFbdDrawText
    {
        /// <summary>
        /// 一般文本
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 程序名称
        /// </summary>
        ProgramName,
        /// <summary>
        /// 程序注释
        /// </summary>
        ProgramComment,
        /// <summary>
        /// 网络名称
        /// </summary>
        NetworkName,
        /// <summary>
        /// 网络注释
        /// </summary>
        NetworkComment,
        /// <summary>
        /// 单位数值
        /// </summary>
        UnitValue,
        /// <summary>
        /// 单位注释
        /// </summary>
        UnitComment,
    }

    /// <summary>
    /// FBD图的绘图风格
    /// </summary>
    public enum Enum_MMDFbdStyle
    {
        /// <summary>
        /// 帮助文档图表
        /// </summary>
        HelpDocumentImage = 0x0,
        /// <summary>
        /// 打印机页面
        /// </summary>
        PrinterToPage = 0x1,
    }
}
