namespace Draverio.Comm
{
    /// <summary>
    /// Keyed in-place scrambling of download packets and of the stored FPGA image; Decrypt with
    /// the same key undoes Encrypt. The controller's own scheme is not in this code: this is this
    /// program's (each byte XORed with a stream drawn from the key), and a controller must use the
    /// same one.
    /// </summary>
    public static class Encryptor
    {
        public static void Encrypt(int key, byte[] data)
        {
            uint x = (uint)key * 0x9E3779B9u + 0x6D2B79F5u;
            for (int i = 0; i < data.Length; i++)
            {
                x ^= x << 13;
                x ^= x >> 17;
                x ^= x << 5;
                data[i] ^= (byte)(x >> 24);
            }
        }

        public static void Decrypt(int key, byte[] data)
        {
            Encrypt(key, data);
        }
    }
}
