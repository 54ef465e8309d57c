using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV dock panel replace
    /// 
    /// UDV 边缘停靠面板的替换
    /// </summary>
    public interface IUDVDockPanelReplace : IUDVPanelReplace
    {
        /// <summary>
        /// Old dock
        /// 
        /// 旧的停靠位置
        /// </summary>
        Dock? OldDock { get; }

        /// <summary>
        /// New dock
        /// 
        /// 新的停靠位置
        /// </summary>
        Dock? NewDock { get; set; }
    }
}
