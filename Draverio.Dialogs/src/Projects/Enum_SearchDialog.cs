namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// ValElemList is fixed at 0 and the following members count up from it.
    /// </summary>
    public enum Enum_SearchDialog
    {
        /// <summary>
        /// 元件变量表
        /// </summary>
        ValElemList = 0,

        /// <summary>
        /// 初始值表
        /// </summary>
        ValInitList,

        /// <summary>
        /// 监视值表
        /// </summary>
        ValMoniList,

        /// <summary>
        /// 交互问题
        /// </summary>
        Interaction
    }
}
