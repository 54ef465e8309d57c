/*
 * Writes a short, int or long into a byte array at start by pinning it and storing the value's
 * bytes in native order, so CommByteReader reads back the same value on the same machine.
 */
namespace Draverio.Comm
{
    public class CommByteWriter
    {
        static public unsafe void WriteShort(byte[] data, int start, short i16)
        {
            fixed (byte* b = &data[start])
            {
                ((short*)b)[0] = i16;
            }
        }
        static public unsafe void WriteInt(byte[] data, int start, int i32)
        {
            fixed (byte* b = &data[start])
            {
                ((int*)b)[0] = i32;
            }
        }
        static public unsafe void WriteLong(byte[] data, int start, long i64)
        {
            fixed (byte* b = &data[start])
            {
                ((long*)b)[0] = i64;
            }
        }
    }
}
