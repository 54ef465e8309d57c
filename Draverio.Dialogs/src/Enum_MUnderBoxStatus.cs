namespace Draverio.Dialogs
{
    /// <summary>
    /// [属性枚举]下拉框状态
    /// </summary>
    public enum Enum_MUnderBoxStatus
    {
        /// <summary>
        /// 未处于准备、开关中及显示状态
        /// </summary>
        Free,

        /// <summary>
        /// [中间状态]下拉框准备开启状态
        /// </summary>
        PrepareOpen,

        /// <summary>
        /// [中间状态]下拉框开启状态
        /// </summary>
        Open,

        /// <summary>
        /// 下拉框显示状态
        /// </summary>
        Show,

        /// <summary>
        /// [中间状态]下拉框关闭准备状态
        /// </summary>
        PrepareClose,

        /// <summary>
        /// [中间状态]下拉框关闭状态
        /// </summary>
        Close
    }
}
