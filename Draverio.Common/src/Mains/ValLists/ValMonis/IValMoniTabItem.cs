/*
 * Declares a monitor-list tab with the same create, insert, remove and update calls as the
 * init-list tab. It adds InsertAtSelection, which takes several value stores at once.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.ValLists.ValMonis
{
  public interface IValMoniTabItem
  {
    Enum_ValMoniTabItem E { get; }
    IValMoniSystem System { get; }

    IValMoniList OldList { get; }

    void Create(IValStore store);
    void Create(IEnumerable<IValStore> stores);
    void InsertAt(int id);
    void InsertAtSelection(IEnumerable<IValStore> stores);
    void Remove(IEnumerable<IValMoniItem> items);
    void Update();
  }
}
