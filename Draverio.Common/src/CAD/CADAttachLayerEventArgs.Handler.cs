namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADレイヤーに付属する事件を掲げる処理を示すデリゲートです。
    /// </summary>
    /// <param name="sender">事件の送り手。</param>
    /// <param name="e">事件の情報。</param>
    public delegate void CADAttachLayerEventHandler(object sender, CADAttachLayerEventArgs e);
}
