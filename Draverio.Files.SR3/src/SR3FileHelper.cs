/*
 * Reads and writes the file's primitive values: integers as little-endian groups of 7 bits, where
 * a set high bit means another byte follows, and strings as such integers indexing an
 * SR3WordDictionary. Skip0F consumes an optional 0x0F marker byte.
 */
using System.IO;

namespace Draverio.Files.SR3
{
    public class SR3FileHelper
    {


        public static string ReadString(Stream s, SR3WordDictionary words)
        {
            int strid = ReadNumber(s);
            return words[strid];
        }

        public static void WriteString(Stream s, string word, SR3WordDictionary words)
        {
            // An unseen word is added to the dictionary here, so the same dictionary must be used
            // when the stream is read back.
            int strid = words.GetOrCreateId(word);
            WriteNumber(s, strid);
        }

        public static int ReadNumber(Stream s)
        {
            int buf = s.ReadByte();
            int result = 0;
            int i = 0;
            // At most four continuation bytes are taken; a fifth byte is then added whole at shift
            // 28. Example: bytes 0xAC 0x02 give 44 + (2 << 7) = 300.
            for (; i < 28 && (buf & 0x80) != 0; i += 7, buf = s.ReadByte())
            {
                buf &= 0x7F;
                result += buf << i;
            }
            result += buf << i;
            return result;
        }

        public static void WriteNumber(Stream s, int num)
        {
            // A negative value is written as a single 0 byte and so reads back as 0.
            if (num < 0)
            {
                s.WriteByte(0);
                return;
            }
            while (num >> 7 != 0)
            {
                s.WriteByte((byte)(0x80 | (num & 0x7F)));
                num = num >> 7;
            }
            s.WriteByte((byte)num);
        }


        public static bool Skip0F(Stream s)
        {
            if (s.ReadByte() != 0x0F)
            {
                // Steps back over the peeked byte, so the stream must support seeking.
                s.Position -= 1;
                return false;
            }
            return true;
        }

    }
}
