using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System.IO;
using System.Text;

namespace Draverio.Core.CodeSys.Files
{
    public class ByteSizedString
    {
        //文本
        private string text;

        public ByteSizedString()
        {
            text = string.Empty;
        }

        /// <summary>返回表示当前对象的字符串。</summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public void Load(BinaryReader br)
        {
            // The length prefix is one byte, so at most 255 bytes are read.
            int count = br.ReadByte();
            byte[] data = br.ReadBytes(count);
            // Encoding.Default is the machine's ANSI code page, so text read on one locale may
            // decode differently on another.
            text = Encoding.Default.GetString(data);
        }

        public void Save(BinaryWriter bw)
        {
            byte[] data = Encoding.Default.GetBytes(text);
            // The length prefix is one byte; text longer than 255 encoded bytes is cut to 255
            // bytes so the layout stays intact on reload.
            int count = data.Length > 255 ? 255 : data.Length;
            bw.Write((byte)count);
            bw.Write(data, 0, count);
        }
    }
}
