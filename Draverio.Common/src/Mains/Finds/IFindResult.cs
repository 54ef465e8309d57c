/*
 * Pairs a result kind with object data, so Data must be checked against the kind before it is
 * used.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IFindResult
    {
    Enum_FindResult E { get; }
    object Data { get; }
    }
  }
