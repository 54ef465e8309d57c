namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history item data types
    /// 
    /// UDV 历史数据项目的数据类型
    /// </summary>
    public interface IUDVHistoryItemDataType
    {
        /// <summary>
        /// Enum identifier
        /// 
        /// 枚举标识符
        /// </summary>
        Enum_UDVHistoryItemDataType E { get; }
    }
}
