namespace Draverio.Common.Mains.Finds
{
    public interface IFindRange
    {
        Enum_FindRange E { get; }
    }
}
