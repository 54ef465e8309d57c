namespace Draverio.View.Mains.Windows
{
	// 事件委托
	// 最近文件事件
	// 2024/6/13
	/// <summary>
	/// 最近文件事件
	/// </summary>
	/// <param name="sender">窗口Draverio.View.Windows.MainWindow</param>
	/// <param name="e">事件参数Draverio.View.Mains.Windows.RecentFileEventArgs</param>
	public delegate void RecentFileEventHandler(object sender, RecentFileEventArgs e);

}
