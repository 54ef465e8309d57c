namespace Draverio.Dialogs.Progresses
{
    /// <summary>
    /// Message, Error and Warning are notices, Scrolling and Percentage report progress, and Done
    /// and Fail are outcomes. YesNo, Yes, DoneYes, DoneNo and Password ask the user something.
    /// Finish is marked as a special state.
    /// </summary>
    public enum Enum_ProgressStatus
    {
        /// <summary>
        /// 消息提示
        /// </summary>
        Message,

        /// <summary>
        /// 错误提示
        /// </summary>
        Error,

        /// <summary>
        /// 警告提示
        /// </summary>
        Warning,

        /// <summary>
        /// 滚动文字
        /// </summary>
        Scrolling,

        /// <summary>
        /// 进度
        /// </summary>
        Percentage,

        /// <summary>
        /// 正常完成
        /// </summary>
        Done,

        /// <summary>
        /// 异常失败
        /// </summary>
        Fail,

        /// <summary>
        /// 交互问题：是否
        /// </summary>
        YesNo,

        /// <summary>
        /// 交互问题：是
        /// </summary>
        Yes,

        /// <summary>
        /// 交互问题：选择正常完成
        /// </summary>
        DoneYes,

        /// <summary>
        /// 交互问题：选择异常失败
        /// </summary>
        DoneNo,

        /// <summary>
        /// 交互问题：输入密码
        /// </summary>
        Password,

        /// <summary>
        /// [特殊状态]完结
        /// </summary>
        Finish
    }
}
