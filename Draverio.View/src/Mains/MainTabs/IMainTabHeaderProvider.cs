namespace Draverio.View.Mains.MainTabs
{
    // 界面接口
    // 能提供主控件标头的对象
    // 2025/4/20

    // 作用：主控件显示其标头

    /// <summary>
    /// 能提供主控件标头的对象
    /// </summary>
    public interface IMainTabHeaderProvider
    {
        /// <summary>
        /// 获得主控件标头
        /// </summary>
        /// <returns>主控件标头,若返回null则为默认</returns>
        object? GetMainTabHeader();
    }
}
