/*
 * Identity converter for a single type: both directions return the argument unchanged.
 */
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    internal class QConverter_Self<TKey> : IQConverter<TKey, TKey>
    {
        public TKey ToTarget( TKey source )
        {
            return source;
        }

        public TKey ToSource( TKey target )
        {
            return target;
        }
    }
}
