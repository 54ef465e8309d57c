/*
 * Toolbox tree node that exposes a read-only Data payload for the item it represents.
 */
using Draverio.Common.Mains;
using Draverio.Common.UI.TreeViews;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Programs.CodeSys.Views
{
    /// <summary>
    /// 工具箱的成员通信标准　
    /// </summary>
    public interface IToolBoxTreeItem : IMTreeCoreDataWithView
    {
        object Data { get; }

    }
}
