/*
 * Declares a find result exposing an Enum_FindResult and an untyped Data object.
 */
namespace Draverio.Common.Mains.Finds
{
    public interface IFindResult
    {
        Enum_FindResult E { get; }
        object Data { get; }
    }
}
