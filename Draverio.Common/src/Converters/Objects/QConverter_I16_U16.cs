/*
 * Reinterprets a short's 16 bits as a ushort and back, so -1 maps to 65535 and 65535 maps back to
 * -1.
 */
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_I16_U16 : QConverter_I, IQConverter<short, ushort>
    {
        public ushort ToTarget( short src )
        {
            return (ushort)src;
        }

        public short ToSource( ushort src )
        {
            return (short)src;
        }
    }
}
