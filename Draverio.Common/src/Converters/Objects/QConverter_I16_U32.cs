/*
 * Sign-extends a short into a uint, so -1 becomes 4294967295. ToSource keeps only the low 16 bits,
 * so 70000 comes back as 4464.
 */
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_I16_U32 : QConverter_I, IQConverter<short, uint>
    {
        public uint ToTarget( short src )
        {
            return (uint)src;
        }

        public short ToSource( uint src )
        {
            return (short)src;
        }
    }
}
