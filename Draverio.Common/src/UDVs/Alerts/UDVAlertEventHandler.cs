namespace Draverio.Common.UDVs.Alerts
{
    /// <summary>
    /// UDV alert event handler
    /// 
    /// UDV 显示报警事件处理器
    /// </summary>
    public delegate void UDVAlertEventHandler(object sender, UDVAlertEventArgs e);
}
