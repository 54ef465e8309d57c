namespace Draverio.View.Programs.Ladders
{
	// 事件委托
	// 梯图网络组件被选中时
	// 2024/7/9 - 2024/10/10 更名
	/// <summary>
	/// 梯图网络组件选择事件
	/// </summary>
	/// <param name="sender">梯图网络组件Draverio.View.Programs.Ladders.LadNetworkControl</param>
	/// <param name="e">事件参数Draverio.View.Programs.Ladders.LadNetSelectEventArgs</param>
	public delegate void LadNetSelectEventHandler(object sender, LadNetSelectEventArgs e);

}
