using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    /// <summary>
    /// [事件枚举]菜单树图区改变的事件
    /// </summary>
    public enum Enum_MTreeBarTreeChangedEvent
    {
        /// <summary>
        /// 插入
        /// </summary>
        Insert,
        /// <summary>
        /// 移除
        /// </summary>
        Remove,
        /// <summary>
        /// 重置
        /// </summary>
        Reset
    }
}
