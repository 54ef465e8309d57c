namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV stop sampling when the history data is full
    /// 
    /// UDV 采样停顿点
    /// </summary>
    public interface IUDVStopSample : IUDVHistoryFullHandle
    {
    }
}
