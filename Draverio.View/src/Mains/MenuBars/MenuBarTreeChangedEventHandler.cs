namespace Draverio.View.Mains.MenuBars
{
	// 事件委托
	// 菜单栏树已改变
	// 2024/6/29

	/// <summary>
	/// 菜单栏树已改变
	/// </summary>
	/// <param name="sender">Draverio.View.Mains.MenuBars.MenuBarTree</param>
	/// <param name="e">事件参数Draverio.View.Mains.MenuBars.MenuBarTreeChangedEventArgs</param>
	public delegate void MenuBarTreeChangedEventHandler(object sender, MenuBarTreeChangedEventArgs e);

}
