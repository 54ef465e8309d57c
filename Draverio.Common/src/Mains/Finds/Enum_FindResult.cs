/*
 * Result kinds; the first three share names with Enum_FindFormat but belong to a separate type.
 */
namespace Draverio.Common.Mains.Finds
  {
  public enum Enum_FindResult
    {
    Lad,
    Text,
    Modbus,
    UnitType,
    }
  }
