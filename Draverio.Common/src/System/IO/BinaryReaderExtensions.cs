/*
 * Reads length-prefixed strings and nested length-prefixed blocks from a BinaryReader, in the
 * layout BinaryWriterExtensions writes. Block ends are kept in one static stack shared by every
 * reader: Enter pushes an end position, Leave or TryLeave seeks there and pops it, and IsArrive
 * compares the current position with the innermost end. Calls must therefore nest, and blocks from
 * one stream must be closed before another stream's are opened.
 */
using System.Linq;
using System.Text;

namespace System.IO
{
    public static class BinaryReaderExtensions
    {
        public static string ReadSizedString(this BinaryReader br)
        {
            return ReadSizedString(br, Encoding.Default);
        }

        /// <summary>
        /// A length of zero or less returns an empty string without reading any bytes; otherwise
        /// exactly len bytes are decoded with encoding.
        /// </summary>
        public static unsafe string ReadSizedString(this BinaryReader br, Encoding encoding)
        {
            int len = br.ReadInt32();

            if (len <= 0)
                return string.Empty;

            fixed (byte* data = &ReadExactBytes(br, len)[0])
                return new string((sbyte*)data, 0, len, encoding);
        }

        /// <summary>
        /// Throws EndOfStreamException when fewer than len bytes remain, checked before reading on
        /// seekable streams and after the read on all streams, so callers can pin element 0 of a
        /// full array.
        /// </summary>
        private static byte[] ReadExactBytes(BinaryReader br, int len)
        {
            Stream s = br.BaseStream;
            if (s.CanSeek && len > s.Length - s.Position)
                throw new EndOfStreamException();
            byte[] bytes = br.ReadBytes(len);
            if (bytes.Length < len)
                throw new EndOfStreamException();
            return bytes;
        }

        public static string ReadSizedString(this BinaryReader br, int sizeoccupied)
        {
            return ReadSizedString(br, sizeoccupied, Encoding.Default);
        }

        /// <summary>
        /// sizeoccupied selects a 1-, 2- or 4-byte length prefix; any other value leaves len at 0,
        /// so nothing is read and an empty string is returned.
        /// </summary>
        public static unsafe string ReadSizedString(this BinaryReader br, int sizeoccupied, Encoding encoding)
        {
            int len = 0;

            if (sizeoccupied == 1)
                len = br.ReadByte();
            if (sizeoccupied == 2)
                len = br.ReadUInt16();
            if (sizeoccupied == 4)
                len = br.ReadInt32();

            if (len <= 0)
                return string.Empty;

            fixed (byte* data = &ReadExactBytes(br, len)[0])
                return new string((sbyte*)data, 0, len, encoding);
        }

        // 进入封装体前调用本函数并修改本类的MARK列表
        public static void Enter(this BinaryReader br)
        {
            // Example: a prefix of 20 read at position 100 leaves the position at 104, so the
            // block ends at 124.
            int len = br.ReadInt32();
            int mark = (int)br.BaseStream.Position;
            mis.Add(mark + len);
        }

        // 强行直接跳出当前封装体并修改本类的MARK列表
        public static void Leave(this BinaryReader br)
        {
            // Does nothing when no block is open.
            if (mis.Count() <= 0)
                return;

            int loc = mis.LastOrDefault();
            br.BaseStream.Position = loc;
            mis.RemoveAt(mis.Count() - 1);
        }

        // 尝试跳出当前封装体并修改本类的MARK列表
        // 如果指针已到达封装体边界，则本函数返回TRUE
        // 如果封装体内数据未完成操作（未到达指针规定的长度），则本函数返回FALSE
        public static bool TryLeave(this BinaryReader br)
        {
            if (mis.Count() <= 0)
                return false;

            int loc = mis.LastOrDefault();
            // Returns false without moving or popping while the position is still short of the
            // block end.
            if (loc > br.BaseStream.Position)
                return false;

            br.BaseStream.Position = loc;
            mis.RemoveAt(mis.Count() - 1);
            return true;
        }

        // 判断指针是否仍未越过当前封装体的边界
        public static bool IsArrive(this BinaryReader br)
        {
            // With no open block it reports true.
            if (mis.Count() <= 0)
                return true;

            int loc = mis.LastOrDefault();
            int ori = (int)br.BaseStream.Position;
            // True while the position has not passed the innermost block end, including when it
            // sits exactly on it.
            return loc >= ori;
        }

        static System.Collections.Generic.List<int> mis = new System.Collections.Generic.List<int>();
    }
}
