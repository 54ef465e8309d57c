/*
 * A GCC result that also gives the overflowing memory Region and the OverflowSize amount.
 */
namespace Draverio.Common.Compile
{
    public interface IGccOverflow : IGccResult
    {
        string Region { get; }
        int OverflowSize { get; }
    }
}
