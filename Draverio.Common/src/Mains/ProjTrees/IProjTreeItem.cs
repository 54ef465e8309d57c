/*
 * Declares a project-tree node with a read-only Enum_ProjTreeItem value, a settable
 * Enum_ProjTreeFolder value, untyped Data, a parent, a tick and a path. It can be ordered against
 * other tree data through IComparable.
 */
using System;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Mains.ProjTrees
{
  public interface IProjTreeItem : IMTreeCoreDataWithView, IComparable<IMTreeCoreData>
  {
    Enum_ProjTreeItem E { get; }
    Enum_ProjTreeFolder F { get; set; }
    object Data { get; set; }
    IProjTreeItem Parent { get; }

    bool IsRootFolder { get;}

    int Tick { get; set; }
    string Path { get; }
    Char? GetIllegalChar(string newname);

    bool HasReferenceAncestor();
  }
}
