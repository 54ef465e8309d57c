namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊行為詳細受信に基づく事件を掲げる処理を示すデリゲートです。
    /// </summary>
    /// <param name="sender">事件の送り手。</param>
    /// <param name="e">事件の情報。</param>
    public delegate void CommActionDetailReceiveEventHandler(object sender, CommActionDetailReceiveEventArgs e);
    /// <summary>
    /// 通訊行為詳細送信に基づく事件を掲げる処理を示すデリゲートです。
    /// </summary>
    /// <param name="sender">事件の送り手。</param>
    /// <param name="e">事件の情報。</param>
    public delegate void CommActionDetailSendEventHandler(object sender, CommActionDetailSendEventArgs e);
}
