namespace Draverio.Dialogs.Projects.Comm
{
    /// <summary>
    /// 空位做中间状态
    /// </summary>
    public enum Enum_CommDetectStatus
    {
        /// <summary>
        /// 执行中
        /// </summary>
        Executing = 0,

        /// <summary>
        /// 成功
        /// </summary>
        Ok = 1,

        /// <summary>
        /// 失败
        /// </summary>
        Failed = 2
    }
}
