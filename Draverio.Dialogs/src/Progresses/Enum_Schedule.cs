namespace Draverio.Dialogs.Progresses
{
    /// <summary>
    /// 任务类型枚举
    /// </summary>
    public enum Enum_Schedule
    {
        /// <summary>
        /// 下载
        /// </summary>
        Download,

        /// <summary>
        /// 上传
        /// </summary>
        Upload,

        /// <summary>
        /// 监视
        /// </summary>
        Monitor,

        /// <summary>
        /// 程序首次启动程序
        /// </summary>
        FirstStartup
    }
}
