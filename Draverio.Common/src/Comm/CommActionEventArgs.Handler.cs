namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通讯操作に基づく事件を掲げる処理を示すデリゲートです。
    /// </summary>
    /// <param name="sender">事件の送り手。</param>
    /// <param name="e">事件の情報。</param>
    public delegate void CommActionEventHandler(object sender, CommActionEventArgs e);
}
