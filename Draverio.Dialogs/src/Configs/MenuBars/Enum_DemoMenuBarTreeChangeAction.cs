using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// [事件枚举]菜单树图区改变的动作
    /// </summary>
    public enum Enum_DemoMenuBarTreeChangeAction
    {
        /// <summary>
        /// 插入动作
        /// </summary>
        Insert,

        /// <summary>
        /// 移除动作
        /// </summary>
        Remove,

        /// <summary>
        /// 重置动作
        /// </summary>
        Reset
    }
}
