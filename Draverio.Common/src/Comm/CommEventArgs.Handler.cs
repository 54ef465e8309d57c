namespace Draverio.Common.Comm
{
    /// <summary>
    /// 接続対象処理に基づく事件を掲げる処理を示すデリゲートです。
    /// </summary>
    /// <param name="sender">事件の送り手。</param>
    /// <param name="e">事件の情報。</param>
    public delegate void CommEventHandler(object sender, CommEventArgs e);
}
