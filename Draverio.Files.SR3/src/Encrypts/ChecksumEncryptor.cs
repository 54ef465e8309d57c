/*
 * Encrypts input with 256-bit Rijndael under a key derived from fresh random secret and salt
 * bytes. It writes the magic, IV, salt, secret and then the ciphertext, which is the layout that
 * Decrypts.ChecksumEncryptor.LoadChecksumStream reads back.
 */
using System.IO;
using System.Security.Cryptography;

namespace Draverio.Files.SR3.Encrypts
{
    public class ChecksumEncryptor
    {
        public byte[] SaveChecksumStream(byte[] magic, Stream input, Stream output)
        {
            byte[] iv = new byte[16];
            byte[] salt = new byte[16];
            byte[] pwd = new byte[32];
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            rnd.GetBytes(iv);
            rnd.GetBytes(salt);
            rnd.GetBytes(pwd);
            var alg = CreateRijndaelAlgorithm(pwd, salt);

            alg.IV = iv;

            var enc = alg.CreateEncryptor();
            // Read mode pulls plaintext from input through the encryptor, so crypt.Read yields
            // ciphertext and only the header needs writing before the loop.
            var crypt = new CryptoStream(input, enc, CryptoStreamMode.Read);

            // The header order must match the decryptor: magic, then a 16-byte IV, a 16-byte salt
            // and a 32-byte secret. For example, a 4-byte magic gives a 68-byte header.
            output.Write(magic, 0, magic.Length);
            output.Write(iv, 0, iv.Length);
            output.Write(salt, 0, salt.Length);
            output.Write(pwd, 0, pwd.Length);
            var buf = new byte[65536];
            while (true)
            {
                var read = crypt.Read(buf, 0, buf.Length);

                if (read == 0) break;

                output.Write(buf, 0, read);
            }

            // IV, salt and secret are random on each call, so saving the same input twice gives
            // different output.
            return iv;
        }

        private static SymmetricAlgorithm CreateRijndaelAlgorithm(byte[] secret, byte[] salt)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(secret, salt, "SHA256", 1000);
            var alg = Rijndael.Create();

            alg.KeySize = 256;
            alg.Key = pdb.GetBytes(32);
            alg.Padding = PaddingMode.PKCS7;

            return alg;
        }
    }
}
