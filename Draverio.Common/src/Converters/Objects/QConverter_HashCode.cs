/*
 * One-way converter from any key to its GetHashCode value. A hash cannot be inverted, so ToSource
 * always returns default(TKey).
 */
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_HashCode<TKey> : IQConverter<TKey, int>
    {
        public int ToTarget( TKey source )
        {
            return source.GetHashCode();
        }

        public TKey ToSource( int target )
        {
            return default( TKey );
        }
    }
}
