/*
 * Same as the signed hash converter but reinterprets the hash as uint, so under unchecked
 * arithmetic -1 becomes 4294967295. ToSource always returns default(TKey).
 */
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_HashCode_U<TKey> : IQConverter<TKey, uint>
    {
        public uint ToTarget( TKey source )
        {
            return (uint)source.GetHashCode();
        }

        public TKey ToSource( uint target )
        {
            return default( TKey );
        }
    }
}
