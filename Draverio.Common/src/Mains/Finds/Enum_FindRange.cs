/*
 * Three find scopes; Current is 0 and therefore the default.
 */
namespace Draverio.Common.Mains.Finds
  {
  public enum Enum_FindRange
    {
    Current,
    All,
    Selection,
    }
  }
