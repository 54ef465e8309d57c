using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Dock
{
    /// <summary>
    /// 内容
    /// </summary>
    public interface IMDockContent
    {
        /// <summary>
        /// 表头
        /// </summary>
        object Header { get; }
        /// <summary>
        /// 图标
        /// </summary>
        ImageSource Icon { get; }
    }
}
