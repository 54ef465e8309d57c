/*
 * Decrypts a stream whose header, after the magic bytes, holds a 16-byte IV, a 16-byte salt and a
 * 32-byte secret. The secret and salt feed a SHA256-based PasswordDeriveBytes key for 256-bit
 * Rijndael with PKCS7 padding, and the plaintext is copied to output in 64 KB chunks.
 */
using System.IO;
using System.Security.Cryptography;

namespace Draverio.Files.SR3.Decrypts
{
    public class ChecksumEncryptor
    {
        public byte[] LoadChecksumStream(byte[] magic, Stream input, Stream output)
        {
            byte[] iv = new byte[16];
            byte[] salt = new byte[16];
            byte[] pwd = new byte[32];
            // Only the magic length is used, so its bytes are skipped rather than checked. For
            // example, a 4-byte magic puts the IV at offsets 4..19, the salt at 20..35 and the
            // secret at 36..67.
            input.Position = magic.Length;
            input.Read(iv, 0, iv.Length);
            input.Read(salt, 0, salt.Length);
            input.Read(pwd, 0, pwd.Length);

            var alg = CreateRijndaelAlgorithm(pwd, salt);

            alg.IV = iv;

            var dec = alg.CreateDecryptor();
            // The CryptoStream reads on from wherever the three header reads left the input
            // position.
            var crypt = new CryptoStream(input, dec, CryptoStreamMode.Read);

            var buf = new byte[65536];
            while (true)
            {
                var read = crypt.Read(buf, 0, buf.Length);

                if (read == 0) break;

                output.Write(buf, 0, read);
            }

            return iv;
        }

        private static SymmetricAlgorithm CreateRijndaelAlgorithm(byte[] secret, byte[] salt)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(secret, salt, "SHA256", 1000);
            var alg = Rijndael.Create();

            alg.KeySize = 256;
            // The iteration count of 1000, the SHA256 hash and the 32-byte length must match the
            // encryptor, or the derived keys differ.
            alg.Key = pdb.GetBytes(32);
            alg.Padding = PaddingMode.PKCS7;

            return alg;
        }
    }
}
