/*
 * Names the two kinds, Default and User, that IValMoniTabItem reports.
 */
namespace Draverio.Common.Mains.ValLists.ValMonis
{
  public enum Enum_ValMoniTabItem
  {
    Default, User
  }
}
