/*
 * The two help-tree node kinds; Page is 0 and therefore the default.
 */
namespace Draverio.Common.Mains.HelpTrees
  {
  public enum Enum_HelpTreeItem
    {
    Page,
    Folder,
    }
  }
