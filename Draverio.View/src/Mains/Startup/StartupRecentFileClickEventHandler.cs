namespace Draverio.View.Mains.Startup
{
	// 事件
	// 起始界面最近的文件点击
	// 2024/6/13
	/// <summary>
	/// 起始界面最近文件点击
	/// </summary>
	/// <param name="sender">控件Draverio.View.Mains.Startup.StartupControl</param>
	/// <param name="e">事件参数Draverio.View.Mains.Startup.StartupRecentFileClickEventArgs</param>
	public delegate void StartupRecentFileClickEventHandler(object sender, StartupRecentFileClickEventArgs e);

}
