namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// [枚举]梯形图单元写入时的行为种类
    /// </summary>
    public enum LadUnitWriteEvent
    {
        /// <summary>
        /// 写入
        /// </summary>
        Write,

        /// <summary>
        /// 强制
        /// </summary>
        Force,

        /// <summary>
        /// 取消强制
        /// </summary>
        CancelForce,

        /// <summary>
        /// 全部取消
        /// </summary>
        CancelAllForce,
    }
}
