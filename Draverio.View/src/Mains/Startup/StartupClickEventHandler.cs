namespace Draverio.View.Mains.Startup
{
	// 事件
	// 起始界面的点击事件
	// 2024/6/13
	/// <summary>
	/// 起始界面组合框点击
	/// </summary>
	/// <param name="sender">控件Draverio.View.Mains.Startup.StartupControl</param>
	/// <param name="e">事件参数Draverio.View.Mains.Startup.StartupClickEventArgs</param>
	public delegate void StartupClickEventHandler(object sender, StartupClickEventArgs e);

}
