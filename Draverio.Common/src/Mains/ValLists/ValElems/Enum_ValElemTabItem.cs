/*
 * Names the three kinds, Base, System and User, that IValElemTabItem reports.
 */
namespace Draverio.Common.Mains.ValLists.ValElems
{
  public enum  Enum_ValElemTabItem
  {
    Base, System, User
  }
}
