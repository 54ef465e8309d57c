/*
 * A find range holding a single Enum_FindRange value.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IFindRange
    {
    Enum_FindRange E { get; }
    }
  }
