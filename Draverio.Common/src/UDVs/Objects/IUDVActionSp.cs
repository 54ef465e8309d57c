namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV special action
    /// 
    /// UDV 特殊操作
    /// </summary>
    public interface IUDVActionSp : IUDVAction
    {
        /// <summary>
        /// Enum identifier
        /// 
        /// 枚举标识符
        /// </summary>
        Enum_UDVActionSp E { get; set; }

        /// <summary>
        /// Arguments
        /// 
        /// 参数
        /// </summary>
        object[] Args { get; set; }
    }
}
