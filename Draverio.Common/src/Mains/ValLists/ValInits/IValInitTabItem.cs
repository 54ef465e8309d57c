/*
 * Declares an initial-value list tab that creates entries from one or many value stores, inserts
 * at a given id, removes given items and refreshes.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.ValLists.ValInits
{
  public interface IValInitTabItem
  {
    Enum_ValInitTabItem E { get; }
    IValInitSystem System { get; }

    IValInitList OldList { get; }

    void Create(IValStore store);
    void Create(IEnumerable<IValStore> stores);
    void InsertAt(int id);
    void Remove(IEnumerable<IValInitItem> items);
    void Update();
  }
}
