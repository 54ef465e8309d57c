namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history data event handler
    /// 
    /// UDV 历史数据事件处理器
    /// </summary>
    public delegate void UDVHistoryDataEventHandler(object sender, UDVHistoryDataEventArgs e);
}
