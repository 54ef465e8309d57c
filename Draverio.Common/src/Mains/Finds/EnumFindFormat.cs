/*
 * The format kinds of a find, and the kinds of item a format can hold.
 */
namespace Draverio.Common.Mains.Finds
  {
  public enum Enum_FindFormat
    {
    Lad,
    Text,
    Modbus,
    }

  public enum Enum_FindFormatItem
    {
    All,

    LadInst,
    LadArgs,

    StlInst,

    FbdInst,

    Text,
    Regex,
    }
  }
