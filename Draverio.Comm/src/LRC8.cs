namespace Draverio.Comm
{
    /// <summary>
    /// The Modbus ASCII LRC: the two's complement of the 8-bit sum of the bytes.
    /// </summary>
    public static class LRC8
    {
        public static byte GetLRC(byte[] src, int srcstart, int srccount)
        {
            byte sum = 0;
            for (int i = srcstart; i < srcstart + srccount; i++)
                sum += src[i];
            return (byte)(-sum);
        }

        public static void WriteLRC(byte[] src, int srcstart, int srccount, byte[] dst, int dststart)
        {
            dst[dststart] = GetLRC(src, srcstart, srccount);
        }

        public static bool CheckLRC(byte[] data, int srcstart, int srccount, byte[] oldlrc, int lrcstart)
        {
            return oldlrc[lrcstart] == GetLRC(data, srcstart, srccount);
        }
    }
}
