/*
 * Reads a short, int or long straight from a byte array by pinning it and reinterpreting the bytes
 * at start in the machine's native byte order; on little-endian hardware, bytes 01 00 read as
 * short 1.
 */
namespace Draverio.Comm
{
    public class CommByteReader
    {
        static unsafe public short ReadShort(byte[] data, int start)
        {
            fixed (byte* b = &data[start])
            {
                return ((short*)b)[0];
            }
        }
        static unsafe public int ReadInt(byte[] data, int start)
        {
            fixed (byte* b = &data[start])
            {
                return ((int*)b)[0];
            }
        }
        static unsafe public long ReadLong(byte[] data, int start)
        {
            fixed (byte* b = &data[start])
            {
                return ((long*)b)[0];
            }
        }
    }
}
