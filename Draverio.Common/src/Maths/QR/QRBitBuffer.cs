/*
 * Packs bit fields into bytes, most significant bit first, to build a QR data stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Maths.QR {
    public class QRBitBuffer {
        private List<byte> bytes = new List<byte>();
        private int bitlast = 0;

        public byte[] GetBytes() { return bytes.ToArray(); }
        public int GetBytesCount() { return bytes.Count(); }

        /// <summary>
        /// Appends the low len bits of bin, high bit first; Add(5,3) on an empty buffer gives byte
        /// 0xA0.
        /// </summary>
        public void Add(uint bin, int len) {
            if (len == 0) return;
            for (int i = 0; i < len; i++) {
                bool t = ((bin >> (len - i - 1)) & 1) != 0;
                if (bitlast == 0) bytes.Add(0);
                if (t) bytes[bytes.Count() - 1] |= (byte)(0x80 >> bitlast);
                this.bitlast = (bitlast + 1) & 7;
            }
        }
        /// <summary>
        /// The next Add starts a new byte; unwritten low bits stay zero.
        /// </summary>
        public void FullLastByte() {
            this.bitlast = 0;
        }
    }
}
