/*
 * Declares a path-list tab with create, insert, remove and update calls. Unlike the other list
 * tabs, it exposes no kind value.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.ValLists.ValPaths
{
  public interface IValPathTabItem
  {
    IValPathSystem System { get; }

    IValPathList OldList { get; }

    void Create(IValStore store);
    void Create(IEnumerable<IValStore> stores);
    void InsertAt(int id);
    void Remove(IEnumerable<IValPathItem> items);
    void Update();
  }
}
