/*
 * Declares an element-list tab that builds entries from one or many value stores, inserts, removes
 * and refreshes them, and scrolls the view to an item. Unlike the other list tabs, its Create
 * overloads return what they create.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.ValLists.ValElems
{
  public interface IValElemTabItem
  {
    Enum_ValElemTabItem E { get; }
    IValElemSystem System { get; }

    IValElemList OldList { get; }
    IValElemList RealList { get; }

    object Create(IValStore store);
    IList<object> Create(IEnumerable<IValStore> stores);
    void InsertAt(int id);
    void Remove(IEnumerable<IValElemItem> items);
    void Update();

    void ScrollIntoView(object item);
    void ScrollIntoCenter(object item);
  }
}
