/*
 * Writes length-prefixed strings and nested blocks whose 4-byte length is filled in when the block
 * is closed, the layout BinaryReaderExtensions reads. Block starts are kept in one static stack
 * shared by all writers, so Enter and Leave must pair in nested order, and the stream must support
 * seeking.
 */
using System.Linq;

namespace System.IO
{
    public static class BinaryWriterExtensions
    {
        /// <summary>
        /// The prefix is the Int32 count of the bytes returned by ToAscii.
        /// </summary>
        public static void WriteSizedString(this BinaryWriter bw, string text)
        {
            byte[] data = text.ToAscii();
            bw.Write(data.Length);
            bw.Write(data);
        }

        /// <summary>
        /// A sizeoccupied other than 1, 2 or 4 writes the bytes with no prefix; the byte and ushort
        /// casts keep only the low bits of longer lengths.
        /// </summary>
        public static void WriteSizedString(this BinaryWriter bw, string text, int sizeoccupied)
        {
            byte[] data = text.ToAscii();

            if (sizeoccupied == 1)
                bw.Write((byte)data.Length);
            if (sizeoccupied == 2)
                bw.Write((ushort)data.Length);
            if (sizeoccupied == 4)
                bw.Write((uint)data.Length);

            bw.Write(data);
        }

        // 在填写封装体前调用本函数并修改本类的MARK列表
        public static void Enter(this BinaryWriter bw)
        {
            mis.Add((int)bw.BaseStream.Position);
            // Placeholder for the block length, overwritten by Leave.
            bw.Write(0);
        }

        // 完成封装体之后调用本函数以结束封装体并将封装体的长度信息写入
        public static void Leave(this BinaryWriter bw)
        {
            if (mis.Count() <= 0)
                return;
            int loc = mis.LastOrDefault();
            int ori = (int)bw.BaseStream.Position;
            bw.BaseStream.Position = loc;
            // Example: Enter at 100 puts the placeholder at 100-103; if the body ends at 130, 26
            // is written, which the reader's Enter turns back into an end position of 130.
            bw.Write(ori - loc - 4);
            bw.BaseStream.Position = ori;
            mis.RemoveAt(mis.Count() - 1);
        }

        static System.Collections.Generic.List<int> mis = new System.Collections.Generic.List<int>();
    }
}
