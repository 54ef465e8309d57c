/*
 * Stores text as a 32-bit little-endian byte count followed by the text encoded with
 * Encoding.Default. Load and Save use the same encoding, so the bytes round-trip.
 */
using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System;
using System.IO;
using System.Text;
using Draverio.Common.Files;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Files
{
    public class IntSizedString
    {
        private string text;

        public IntSizedString()
        {
            text = string.Empty;
        }

        /// <summary>返回表示当前对象的字符串。</summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            return Text;
        }

        //文本
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public void Load(BinaryReader br)
        {
            int count = br.ReadInt32();
            Stream stream = br.BaseStream;
            // On a seekable stream a positive length is capped at the bytes left, so a length of
            // 1000 with 10 bytes remaining reads those 10 and stops at the end.
            if (count > 0 && stream.CanSeek)
                count = (int)Math.Min(count, Math.Max(0L, stream.Length - stream.Position));
            byte[] data = br.ReadBytes(count);
            text = Encoding.Default.GetString(data);
        }

        public void Save(BinaryWriter bw)
        {
            byte[] data = Encoding.Default.GetBytes(text);
            bw.Write(data.Length);
            bw.Write(data, 0, data.Length);
        }
    }
}
