/*
 * Widens a ushort to a uint without change. ToSource keeps only the low 16 bits, so 70000 comes
 * back as 4464.
 */
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_U16_U32
        : QConverter_I, IQConverter<ushort, uint>
    {
        public uint ToTarget( ushort src )
        {
            return src;
        }

        public ushort ToSource( uint src )
        {
            return (ushort)src;
        }
    }
}
