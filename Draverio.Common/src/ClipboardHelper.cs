using System.IO;

namespace Draverio.Common
{
    /// <summary>
    /// Program data read back from the clipboard: its kind and the bytes the copying code wrote.
    /// </summary>
    public class LocalizedDataObject
    {
        private readonly Enum_ClipboardDataType e;
        private readonly byte[] data;

        public LocalizedDataObject(Enum_ClipboardDataType _e, byte[] _data)
        {
            this.e = _e;
            this.data = _data ?? new byte[0];
        }

        public Enum_ClipboardDataType E { get { return this.e; } }

        public byte[] Data { get { return this.data; } }

        /// <summary>
        /// A reader over a copy of the bytes, positioned at their start.
        /// </summary>
        public BinaryReader ToReader()
        {
            return new BinaryReader(new MemoryStream(this.data, false));
        }
    }

    /// <summary>
    /// Puts program data on the clipboard under the program's own format, the kind first, so that a
    /// paste knows what it reads; a text listing can go along for other programs.
    /// </summary>
    public static class ClipboardHelper
    {
        public const string Format = "Draverio.ClipboardData";

        public static void SetData(Enum_ClipboardDataType type, byte[] data)
        {
            SetDataAndText(type, data, null);
        }

        public static void SetDataAndText(Enum_ClipboardDataType type, byte[] data, string text)
        {
            var memory = new MemoryStream();
            using (var bw = new BinaryWriter(memory, System.Text.Encoding.UTF8, true))
            {
                bw.Write((int)type);
                bw.Write(data ?? new byte[0]);
            }
            memory.Position = 0;
            var obj = new System.Windows.DataObject();
            obj.SetData(Format, memory);
            if (!string.IsNullOrEmpty(text)) obj.SetText(text);
            System.Windows.Clipboard.SetDataObject(obj, true);
        }

        /// <summary>
        /// Null when the clipboard holds no data of this program.
        /// </summary>
        public static LocalizedDataObject GetData()
        {
            var obj = System.Windows.Clipboard.GetDataObject();
            if (obj == null || !obj.GetDataPresent(Format)) return null;
            var stream = obj.GetData(Format) as Stream;
            if (stream == null || stream.Length < sizeof(int)) return null;
            using (var br = new BinaryReader(stream))
            {
                var type = (Enum_ClipboardDataType)br.ReadInt32();
                return new LocalizedDataObject(type, br.ReadBytes((int)(stream.Length - stream.Position)));
            }
        }
    }
}
