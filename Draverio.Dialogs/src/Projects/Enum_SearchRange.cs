namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// Current, fixed at 0, is the default value.
    /// </summary>
    public enum Enum_SearchRange
    {
        /// <summary>
        /// 当前行
        /// </summary>
        Current = 0,

        /// <summary>
        /// 全表
        /// </summary>
        All
    }
}
