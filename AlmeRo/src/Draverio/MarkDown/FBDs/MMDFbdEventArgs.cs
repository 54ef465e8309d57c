namespace Draverio.MarkDown.FBDs
{
    /// <summary>
    /// 在FBD绘制换行时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制FBD图换行时触发的回调参数。</param>
    public delegate void MMDFbdDrawNextLineEventHandler(object sender, MMDFbdDrawNextLineEventArgs e);
    /// <summary>
    /// 在FBD绘制文本时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制FBD图文本框时触发的回调参数。</param>
    public delegate void MMDFbdDrawTextEventHandler(object sender, MMDFbdDrawTextEventArgs e);
    /// <summary>
    /// 在FBD绘制FBD图单元时触发的事件。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">当绘制FBD图单元时触发的回调参数。</param>
    public delegate void MMDFbdDrawUnitEventHandler(object sender, MMDFbdDrawUnitEventArgs e);
}
