namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV action
    /// 
    /// UDV 操作
    /// </summary>
    public interface IUDVAction
    {
        /// <summary>
        /// Invoke this action
        /// 
        /// 执行此操作
        /// </summary>
        void Invoke();

        /// <summary>
        /// Clone a new instance
        /// 
        /// 复制一个新的实例
        /// </summary>
        /// <returns>The new instance, 新的实例</returns>
        IUDVAction Clone();

        /// <summary>
        /// Load instance
        /// 
        /// 载入实例
        /// </summary>
        void LoadInstance();
    }
}
