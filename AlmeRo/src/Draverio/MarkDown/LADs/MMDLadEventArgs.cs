namespace Draverio.MarkDown.LADs
{
    /// <summary>
    /// 在LAD绘制换行时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制LAD图换行时触发的回调参数。</param>
    public delegate void MMDLadDrawNextLineEventHandler(object sender, MMDLadDrawNextLineEventArgs e);
    /// <summary>
    /// 在LAD绘制文本时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制LAD图文本框时触发的回调参数。</param>
    public delegate void MMDLadDrawTextEventHandler(object sender, MMDLadDrawTextEventArgs e);
    /// <summary>
    /// 在LAD绘制LAD图单元时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制LAD图单元时触发的回调参数。</param>
    public delegate void MMDLadDrawUnitEventHandler(object sender, MMDLadDrawUnitEventArgs e);
}
