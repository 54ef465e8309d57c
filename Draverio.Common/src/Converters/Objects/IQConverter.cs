/*
 * Two-way conversion between TSource and TTarget, with one method for each direction.
 */
namespace Draverio.Common.Converters.Objects
{
    public interface IQConverter<TSource, TTarget>
    {
        TTarget ToTarget(TSource src);
        TSource ToSource(TTarget tgt);
    }
}
