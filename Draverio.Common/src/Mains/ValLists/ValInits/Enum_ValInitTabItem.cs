/*
 * Names the two kinds, Default and User, that IValInitTabItem reports.
 */
namespace Draverio.Common.Mains.ValLists.ValInits
{
  public enum Enum_ValInitTabItem
  {
    Default, User
  }
}
