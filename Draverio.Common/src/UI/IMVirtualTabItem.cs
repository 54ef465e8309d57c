using System.Windows;

namespace Draverio.Common.UI
{
    /// <summary>这是一个虚拟的TAB项判断函数。</summary>
    public interface IMVirtualTabItem
    {
        /// <summary>判断该UIElement是否满足当前TAB页的类型</summary>
        /// <param name="ue">UI控件</param>
        /// <returns>如果满足，返回真</returns>
        bool Assert(UIElement ue);
    }
}
