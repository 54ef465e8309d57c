/*
 * Factory contract that builds a tree item from a kind value and arbitrary data.
 */
using Draverio.Common.Programs.CodeSys.Views;

namespace Draverio.Dialogs.CodeSys
{
    public interface IPousTreeItemCreator
    {
        IPousTreeItem Create(Enum_PousTreeItem e, object data);
    }
}
