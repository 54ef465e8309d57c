using Draverio.Common;
using Draverio.Common.Programs.CodeSys.CFCs;
using System.Windows.Controls;
using CodeRes = Draverio.Common.Properties.Resources;

namespace Draverio.View.CodeSys.CFCs
{
    /// <summary> POU_CFC 视图的 鼠标右键菜单 </summary>
    public class PouCfcCtxMenu : ContextMenu
    {
        /// <summary> 构造函数 </summary>
        public PouCfcCtxMenu()
        {
        }
    }
}
