namespace Draverio.View.Programs.Ladders.Inputs
{
    // 事件委托
    // 梯图网络组件被按压时
    // 2024/7/10 - 2024/10/10 移动
    /// <summary>
    /// 梯图输入工具按压事件
    /// </summary>
    /// <param name="sender">网络输入工具Draverio.View.Programs.Ladders.Inputs.LadInputControl</param>
    /// <param name="e">事件参数Draverio.View.Programs.Ladders.Inputs.LadInputSelectEventArgs</param>
    public delegate void LadInputSelectEventHandler(object sender, LadInputSelectEventArgs e);
}
