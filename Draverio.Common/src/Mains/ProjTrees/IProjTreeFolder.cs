/*
 * Declares a project-tree folder that can be renamed and guarded by an MD5 password. It raises
 * change notifications and is disposable. Clone copies it under a given parent, and Load
 * overwrites it from another folder.
 */
using System;
using System.ComponentModel;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Mains.ProjTrees
{
  public interface IProjTreeFolder : INotifyPropertyChanged, IDisposable
  {
    IProjTreeItem Parent { get; }
    string Name { get; set; }
    bool UsePassword { get; set; }
    Collection.MD5String MD5Password { get; set; }

    bool CanRename { get; }
    bool IsAsserted { get; set; }

    Char? GetIllegalChar(string newname);

    IProjTreeFolder Clone(IProjTreeItem _parent);
    void Load(IProjTreeFolder that);
  }
}
