namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history item show types
    /// 
    /// UDV 历史数据项目的显示类型
    /// </summary>
    public interface IUDVHistoryItemShowType
    {
        /// <summary>
        /// Enum identifier
        /// 
        /// 枚举标识符
        /// </summary>
        Enum_UDVHistoryItemShowType E { get; }
    }
}
