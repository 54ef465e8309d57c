namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history display language
    /// 
    /// UDV 历史数据的显示语言
    /// </summary>
    public interface IUDVHistoryLanguage
    {
        /// <summary>
        /// Enum identifier
        /// 
        /// 枚举标识
        /// </summary>
        Enum_UDVHistoryLanguage E { get; }
    }
}
