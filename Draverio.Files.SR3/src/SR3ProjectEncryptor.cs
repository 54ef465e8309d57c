/*
 * Produces the checksum-wrapped form of a project file as the counterpart of SR3ProjectDecryptor.
 * The magic keys are read from the decryptor, so both directions use the same values. EncryptFile
 * copies the whole file into memory through ChecksumEncryptor.
 */
using System;
using System.IO;

using Draverio.Files.SR3.Encrypts;

namespace Draverio.Files.SR3
{
    public class SR3ProjectEncryptor
    {


        public static byte[] ENCRYPTION_MAGIC { get { return SR3ProjectDecryptor.ENCRYPTION_MAGIC; } }
        public static byte[] DONGLE_MAGIC { get { return SR3ProjectDecryptor.DONGLE_MAGIC; } }
        public static byte[] CERT_ENCRYPTION_MAGIC { get { return SR3ProjectDecryptor.CERT_ENCRYPTION_MAGIC; } }
        public static byte[] CHECKSUM_MAGIC { get { return SR3ProjectDecryptor.CHECKSUM_MAGIC; } }



        /// <summary>
        /// Returns the file wrapped in a checksum stream, rewound to the start. Any failure is
        /// passed on to the caller.
        /// </summary>
        public Stream EncryptFile(string filename)
        {
            FileStream frd = null;
            MemoryStream result = new MemoryStream();
            try
            {
                byte[] aheckkey = CHECKSUM_MAGIC;
                ChecksumEncryptor chks = new ChecksumEncryptor();


                frd = File.OpenRead(filename);
                chks.SaveChecksumStream(aheckkey, frd, result);
            }
            catch (Exception)
            {
                // The in-memory result is released before rethrowing because the caller never
                // receives it; the file itself is closed in the finally block on both paths.
                result.Dispose();
                throw;
            }
            finally
            {
                if (frd != null) frd.Close();
            }
            result.Position = 0;
            return result;
        }

    }
}
