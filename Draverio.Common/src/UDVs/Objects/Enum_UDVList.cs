namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV list header enum
    /// 
    /// UDV 列表表头枚举
    /// </summary>
    public enum Enum_UDVListHeader
    {
        /// <summary>
        /// Column kinds a list can show; None marks an unused column.
        /// </summary>
        None,
        Address,
        Value,
        SetValue,
        DataType,
        Comment,
        DateTime,
        Message,
        HistoryTime,
        HistoryDate,
        HistoryItem,
    }

    /// <summary>
    /// UDV list theme enum
    /// 
    /// UDV 列表主题枚举
    /// </summary>
    public enum Enum_UDVListTheme
    {
        /// <summary>
        /// Selects which data source feeds a list.
        /// </summary>
        None,
        PlcValue,
        GCodeVariable,
        Alert,
        Recipe,
        HistoryData,
    }

    /// <summary>
    /// UDV PLC value information enum
    /// 
    /// UDV PLC 数值信息枚举
    /// </summary>
    public enum Enum_UDVPlcValueInfo
    {
        /// <summary>
        /// Fields shown for a PLC value row, matching the first headers of the list header enum.
        /// </summary>
        Address,
        Value,
        SetValue,
        DataType,
        Comment,
    }
}
