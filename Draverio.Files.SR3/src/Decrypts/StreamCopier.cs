/*
 * Copies a whole seekable stream into another in 64 KB chunks, first rewinding the input to
 * position 0 so that earlier reads don't shorten the copy.
 */
using System.IO;

namespace Draverio.Files.SR3.Decrypts
{
    public class StreamCopier
    {
        public void Copy(Stream input, Stream output)
        {
            byte[] buf = new byte[65536];
            input.Position = 0;
            while (true)
            {
                var read = input.Read(buf, 0, buf.Length);

                if (read == 0) break;

                output.Write(buf, 0, read);
            }
        }
    }
}
