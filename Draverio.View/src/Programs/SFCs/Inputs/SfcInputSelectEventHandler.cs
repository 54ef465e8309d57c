namespace Draverio.View.Programs.SFCs.Inputs
{
    // 事件
    // 梯图网络组件被选中时
    // 2024/7/9 - 2024/10/10 更名
    /// <summary>
    /// 梯图网络组件选择事件
    /// </summary>
    /// <param name="sender">梯图网络组件Draverio.View.Programs.SFC.Inputs.StlInputControl</param>
    /// <param name="e">事件参数Draverio.View.Programs.SFCs.Inputs.SfcInputSelectEventArgs</param>
    public delegate void SfcInputSelectEventHandler(object sender, SfcInputSelectEventArgs e);
}
