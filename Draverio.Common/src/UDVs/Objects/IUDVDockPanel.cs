using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV dock panel
    /// 
    /// UDV 边缘停靠面板
    /// </summary>
    public interface IUDVDockPanel : IUDVPanel
    {
        /// <summary>
        /// Null means the object carries no dock setting in this panel.
        /// </summary>
        Dock? GetDock(IUDVObject obj);
        void SetDock(IUDVObject obj, Dock? dock);
    }
}
