/*
 * A help-tree node that is also a list of child nodes, with a parent link, a name, a path and a
 * file name; it can be cloned or set up on an MTreeCore.
 */
using System.Windows.Shapes;
using Draverio.Common.Collection;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Mains.HelpTrees
  {
  public interface IHelpTreeItem
    : IMTreeCoreDataWithView, IQList<IHelpTreeItem>
    {
    IHelpTreeItem Parent { get; }

    Enum_HelpTreeItem E { get; }
    string Name { get; }
    string Path { get; }
    string Filename { get; }

    IHelpTreeItem Clone();
    void Setup(MTreeCore tree);
    }
  }
