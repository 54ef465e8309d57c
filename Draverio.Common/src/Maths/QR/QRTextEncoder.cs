using System.Text;
using System.Windows;

namespace Draverio.Common.Maths.QR {
    public class QRTextEncoder : QREncoder {
        public override QRMode Mode {
            get { return QRMode.Bit8_Byte; }
        }
        private string text = "Text";
        private Encoding encoding = Encoding.UTF8;
        public string Text {
            get { return this.text; }
            set { this.text = value; }
        }
        public Encoding Encoding {
            get { return this.encoding; }
            set { this.encoding = value; }
        }
        /// <summary>
        /// This must match WriteData. When the encoding is UTF-8 and the encoded length differs from the character count,
        /// three extra bytes are written ahead of the text.
        /// </summary>
        protected override int GetLength() {
            int ret = encoding.GetByteCount(this.text);
            // Multi-byte UTF-8 text is counted with the three prefix bytes; other encodings
            // get no prefix.
            if (ret != this.text.Length && this.encoding is UTF8Encoding) ret += 3;
            return ret;
        }
        protected override void WriteData(QRBitBuffer bb) {
            byte[] bts = this.encoding.GetBytes(text);
            if (bts.Length != text.Length && this.encoding is UTF8Encoding) {
                bb.Add(0xEF, 8);
                bb.Add(0xBB, 8);
                bb.Add(0xBF, 8);
            }
            foreach (var bt in bts) bb.Add(bt, 8);
        }
    }
}
