/*
 * Reinterprets an int's bits as a uint and back without loss: -1 maps to 4294967295 and returns as
 * -1.
 */
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_I32_U32 : QConverter_I, IQConverter<int, uint>
    {
        public uint ToTarget( int src )
        {
            return (uint)src;
        }

        public int ToSource( uint src )
        {
            return (int)src;
        }
    }
}
