/*
 * Implements IPousTreeItemCreator by returning a new PousTreeItem view built from the given kind
 * and data.
 */
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.View.CodeSys.Mains;

namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// POU树节点创建器。
    /// </summary>
    public class PousTreeItemCreator : IPousTreeItemCreator
    {
        public IPousTreeItem Create(Enum_PousTreeItem e, object data)
        {
            return new View.CodeSys.Mains.PousTreeItem(e, data);
        }
    }
}
